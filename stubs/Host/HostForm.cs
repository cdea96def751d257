// Stand-in for the host program's main window: an MDI window that loads the plug-ins of PrimeLogUI.dll,
// builds its menus from them, shows their forms, passes commands between them, and holds the site
// database with its site tree. It implements the host side of the plug-in contract (IHostBI).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using Valmebex.Utilities;

namespace PrimeLogHost
{
    public class HostForm : Form, IHostBI
    {
        private const string PlugInAssembly = "PrimeLogUI.dll";

        private readonly DataBase m_objDataBase = new DataBase();
        private readonly bool m_blnServer;
        private readonly List<IPlugBI> m_objPlugIns = new List<IPlugBI>();
        private readonly Dictionary<Tuple<IPlugBI, int>, Form> m_objForms = new Dictionary<Tuple<IPlugBI, int>, Form>();
        private readonly List<string> m_objStartErrors = new List<string>();
        private readonly SiteTree m_objSiteTree;
        private RemoteDatabaseServer m_objRemoteDatabase;
        private bool m_blnShown;

        public HostForm(string a_strDatabaseFolder, bool a_blnServer)
        {
            m_blnServer = a_blnServer;
            if (!string.IsNullOrEmpty(a_strDatabaseFolder))
                m_objDataBase.DataBaseLocation = Path.GetFullPath(a_strDatabaseFolder);

            Text = "PrimeLog Host";
            IsMdiContainer = true;
            ClientSize = new System.Drawing.Size(1000, 700);

            m_objSiteTree = new SiteTree(this, m_objDataBase);
            m_objSiteTree.Dock = DockStyle.Left;
            m_objSiteTree.Width = 220;
            Splitter objSplitter = new Splitter();
            objSplitter.Dock = DockStyle.Left;
            Controls.Add(objSplitter);
            Controls.Add(m_objSiteTree);

            Shown += HostForm_Shown;
            FormClosed += HostForm_FormClosed;
        }

        /// <summary>The loaded plug-ins, in load order.</summary>
        internal IList<IPlugBI> PlugIns
        {
            get { return m_objPlugIns; }
        }

        #region Start and end

        /// <summary>Starts the plug-ins once the main window shows (so that their messages have a window behind them).</summary>
        private void HostForm_Shown(object sender, EventArgs e)
        {
            StartPlugIns();
            m_blnShown = true;
            if (m_objStartErrors.Count > 0)
                MessageBox.Show(this, string.Join("\r\n\r\n", m_objStartErrors.ToArray()), "PrimeLog Host: start-up errors", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        internal void StartPlugIns()
        {
            if (m_objPlugIns.Count > 0)   // started already (Show raises Shown under Mono; a test may start them too)
                return;
            if (m_blnServer)
            {
                Try("Server mode", () => SystemSettings.Instance.Application = SystemSettings.AppType.BinocularsServer);
            }

            LoadPlugIns();
            foreach (IPlugBI objPlugIn in m_objPlugIns)
                objPlugIn.Host = this;

            // The menus are read before Init: CLPrimeLog's Init uses its menu items.
            MainMenu objMenu = new MainMenu();
            MenuItem objFile = objMenu.MenuItems.Add("&File");
            objFile.MenuItems.Add("E&xit", (s, a) => Close());
            AddPlugInMenus(objMenu);
            Menu = objMenu;

            foreach (IPlugBI objPlugIn in m_objPlugIns)
            {
                IPlugBI objThis = objPlugIn;
                Try(objThis.Name + " Init", () => objThis.Init());
            }

            AddSitesMenu(objMenu);
            MenuItem objTools = objMenu.MenuItems.Add("&Tools");
            objTools.MenuItems.Add("&Properties...", (s, a) => ShowProperties());
            if (m_blnServer)
            {
                m_objRemoteDatabase = new RemoteDatabaseServer(m_objDataBase);
                foreach (IPlugBI objPlugIn in m_objPlugIns)
                    SendToPlugIn(objPlugIn, new PlugCmd(null, objPlugIn.PlugID, "remotedatabase", m_objRemoteDatabase));
                MenuItem objServer = objMenu.MenuItems.Add("&Server");
                objServer.MenuItems.Add("&Program from setup file...", (s, a) => ProgramFromSetupFile());
            }
            MenuItem objWindow = objMenu.MenuItems.Add("&Window");
            objWindow.MdiList = true;

            m_objDataBase.SitesChanged += (s, a) => BeginInvoke(new MethodInvoker(RefreshSites));
            Try("Open database", () => m_objDataBase.Open());
        }

        private void HostForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (IPlugBI objPlugIn in m_objPlugIns)
            {
                try
                {
                    objPlugIn.Term();
                }
                catch (Exception ex)
                {
                    ApplicationLog.Instance.Message(DateTime.Now, "Error", objPlugIn.Name + " Term: " + ex);
                }
            }
        }

        /// <summary>Creates every IPlugBI class of PrimeLogUI.dll (from the program's folder), in type-name order.</summary>
        private void LoadPlugIns()
        {
            Assembly objAssembly;
            try
            {
                objAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PlugInAssembly));
            }
            catch (Exception ex)
            {
                m_objStartErrors.Add("Loading " + PlugInAssembly + ": " + ex.Message);
                return;
            }
            List<Type> objTypes = new List<Type>();
            foreach (Type objType in objAssembly.GetTypes())
            {
                if (objType.IsClass && !objType.IsAbstract && typeof(IPlugBI).IsAssignableFrom(objType))
                    objTypes.Add(objType);
            }
            objTypes.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
            foreach (Type objType in objTypes)
            {
                Type objThis = objType;
                Try("Creating " + objType.Name, () => m_objPlugIns.Add((IPlugBI)Activator.CreateInstance(objThis)));
            }
        }

        /// <summary>One top menu per parent menu name, holding the plug-ins' menu items in their order.</summary>
        private void AddPlugInMenus(MainMenu a_objMenu)
        {
            Dictionary<string, MenuItem> objTops = new Dictionary<string, MenuItem>();
            foreach (IPlugBI objPlugIn in m_objPlugIns)
            {
                PWMenuItem[] objItems = null;
                IPlugBI objThis = objPlugIn;
                Try(objPlugIn.Name + " menu", () => objItems = objThis.MenuItems);
                if (objItems == null)
                    continue;
                foreach (PWMenuItem objItem in objItems)
                {
                    string strParent = objItem.ParentMenuName ?? objPlugIn.Name;
                    MenuItem objTop;
                    if (!objTops.TryGetValue(strParent, out objTop))
                    {
                        objTop = a_objMenu.MenuItems.Add(strParent);
                        objTops.Add(strParent, objTop);
                    }
                    objTop.MenuItems.Add(objItem);
                }
            }
        }

        /// <summary>Sites > New Site: one entry per logger family a plug-in offers ("newsiteavailable").</summary>
        private void AddSitesMenu(MainMenu a_objMenu)
        {
            MenuItem objSites = a_objMenu.MenuItems.Add("&Sites");
            MenuItem objNewSite = objSites.MenuItems.Add("&New Site");
            foreach (IPlugBI objPlugIn in m_objPlugIns)
            {
                PlugCmd objCmd = new PlugCmd(null, objPlugIn.PlugID, "newsiteavailable", null);
                string strFamily = SendToPlugIn(objPlugIn, objCmd) ? objCmd.ArgOut as string : null;
                if (string.IsNullOrEmpty(strFamily))
                    continue;
                IPlugBI objThis = objPlugIn;
                objNewSite.MenuItems.Add(strFamily, (s, a) =>
                    SendToPlugIn(objThis, new PlugCmd(null, objThis.PlugID, "createnewsite", new ArrayList { strFamily })));
                RegisterConfigType(strFamily);
            }
            objNewSite.Enabled = objNewSite.MenuItems.Count > 0;
            objSites.MenuItems.Add("&Refresh", (s, a) => RefreshSites());
        }

        #endregion

        #region Sites

        /// <summary>Refills the site tree, first asking the plug-ins for the config class of any new logger family.</summary>
        private void RefreshSites()
        {
            ArrayList objSites = m_objDataBase.GetSites();
            foreach (PWObject objSite in objSites)
                RegisterConfigType(objSite.LoggerFamily);
            m_objSiteTree.Fill(objSites);
        }

        /// <summary>Registers in the database the config class a plug-in gives for a family ("getloggerconfig").</summary>
        private void RegisterConfigType(string a_strFamily)
        {
            if (string.IsNullOrEmpty(a_strFamily) || m_objDataBase.GetConfigType(a_strFamily) != null)
                return;
            foreach (IPlugBI objPlugIn in m_objPlugIns)
            {
                PlugCmd objCmd = new PlugCmd(null, objPlugIn.PlugID, "getloggerconfig", a_strFamily);
                if (SendToPlugIn(objPlugIn, objCmd) && objCmd.ArgOut != null)
                {
                    m_objDataBase.RegisterConfigType(a_strFamily, objCmd.ArgOut.GetType());
                    return;
                }
            }
        }

        #endregion

        #region Menu commands

        /// <summary>Tools > Properties...: the plug-ins' property pages; OK applies each page through its plug-in.</summary>
        private void ShowProperties()
        {
            using (PropertiesDialog objDialog = new PropertiesDialog(this))
            {
                objDialog.ShowDialog(this);
            }
        }

        /// <summary>Server > Program from setup file...: hands a setup file to the registered clients of its family.</summary>
        private void ProgramFromSetupFile()
        {
            using (OpenFileDialog objDialog = new OpenFileDialog())
            {
                objDialog.InitialDirectory = m_objDataBase.DataBaseLocation;
                objDialog.Filter = "Site Setup Files|*" + DataBase.SetupSuffix + "|All Files|*.*";
                if (objDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                XmlDocument objDoc = new XmlDocument();
                try
                {
                    objDoc.Load(objDialog.FileName);
                }
                catch (Exception ex)
                {
                    ErrorMessage(false, ex.Message);
                    return;
                }
                if (m_objRemoteDatabase.Program(objDoc) == 0)
                    MessageBox.Show(this, "No registered client programs loggers of this setup's family.", Text);
            }
        }

        #endregion

        #region IHostBI

        object IHostBI.GetPlugInForm(IPlugBI a_objPlugIn, int a_intFormID)
        {
            Form objForm;
            return m_objForms.TryGetValue(Tuple.Create(a_objPlugIn, a_intFormID), out objForm) ? objForm : null;
        }

        void IHostBI.CreatePlugInForm(IPlugBI a_objPlugIn, int a_intFormID, object a_objData, PlugInFormFlags a_enFlags)
        {
            try
            {
                IPlugInForm objPlugInForm = a_objPlugIn.CreateForm(a_intFormID, a_objData);
                Form objForm = objPlugInForm as Form;
                if (objForm == null)
                    return;

                Tuple<IPlugBI, int> objKey = Tuple.Create(a_objPlugIn, a_intFormID);
                m_objForms[objKey] = objForm;
                objForm.FormClosed += (s, e) =>
                {
                    Form objOpen;
                    if (m_objForms.TryGetValue(objKey, out objOpen) && objOpen == objForm)
                        m_objForms.Remove(objKey);
                };

                if (a_enFlags == PlugInFormFlags.MDIChild)
                    objForm.MdiParent = this;
                objForm.Show();   // runs the form's Load
                if (objPlugInForm.CloseAfterCreate && !objForm.IsDisposed)
                    objForm.Close();
            }
            catch (Exception ex)
            {
                ErrorMessage(true, ex.ToString());
            }
        }

        /// <summary>Hands a command to the plug-in whose PlugID is its target; an empty target is a command for the host.</summary>
        void IHostBI.Execute(PlugCmd a_objPlugCmd)
        {
            if (a_objPlugCmd.Target == "")
            {
                switch (a_objPlugCmd.Cmd)
                {
                    case "saveloggeddata":
                        m_objDataBase.AddLoggingFunction((LoggingFunction)a_objPlugCmd.ArgIn, false);
                        break;
                }
                return;
            }
            foreach (IPlugBI objPlugIn in m_objPlugIns)
            {
                if (objPlugIn.PlugID == a_objPlugCmd.Target)
                {
                    objPlugIn.Exec(a_objPlugCmd);
                    return;
                }
            }
        }

        HostAppInfo IHostBI.GetAppInfo()
        {
            return new HostAppInfo { Database = m_objDataBase };
        }

        public void ErrorMessage(bool a_blnLog, string a_strMessage)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool, string>(ErrorMessage), a_blnLog, a_strMessage);
                return;
            }
            if (a_blnLog)
                ApplicationLog.Instance.Message(DateTime.Now, "Error", a_strMessage);
            MessageBox.Show(this, a_strMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        Form IHostBI.MainForm
        {
            get { return this; }
        }

        #endregion

        #region Helpers

        /// <summary>Sends a command to one plug-in; a failure is shown, not thrown.</summary>
        internal bool SendToPlugIn(IPlugBI a_objPlugIn, PlugCmd a_objCmd)
        {
            try
            {
                return a_objPlugIn.Exec(a_objCmd);
            }
            catch (Exception ex)
            {
                ReportError(a_objPlugIn.Name + " " + a_objCmd.Cmd, ex);
                return false;
            }
        }

        /// <summary>Runs a step; a failure is collected for the start-up message (or shown, once the window is up).</summary>
        private void Try(string a_strStep, Action a_objStep)
        {
            try
            {
                a_objStep();
            }
            catch (Exception ex)
            {
                ReportError(a_strStep, ex);
            }
        }

        internal void ReportError(string a_strStep, Exception a_objException)
        {
            if (a_objException is TargetInvocationException && a_objException.InnerException != null)
                a_objException = a_objException.InnerException;
            string strMessage = a_strStep + ": " + a_objException.GetType().Name + ": " + a_objException.Message;
            ApplicationLog.Instance.Message(DateTime.Now, "Error", strMessage + "\r\n" + a_objException.StackTrace);
            if (m_blnShown)
                ErrorMessage(false, strMessage);
            else
                m_objStartErrors.Add(strMessage);
        }

        #endregion
    }
}
