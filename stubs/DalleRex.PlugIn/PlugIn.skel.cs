// SKELETON: stand-in declarations for DalleRex.PlugIn (to be filled in)
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.PlugIn
{
    public interface IPlugBI
    {
            string PlugID { get; }
            string Name { get; }
            string Version { get; }
            IHostBI Host { get; set; }
            bool Support(string strAction);
            bool Exec(PlugCmd a_objPlugCommand);
            void Init();
            void Term();
            IPlugInForm CreateForm(int iPlugInFormID, object objData);
            PWStatusBarPanel[] StatusBarPanels { get; }
            PWToolBar[] ToolBars { get; }
            PWMenuItem[] MenuItems { get; }
            PWContextMenuItem[] ContextMenuItems(string a_strLoggerName, PWObject objPWObject);
            PWTabPage[] PropertyPages { get; }
            void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
    }

    public interface IPlugInForm
    {
            void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
            IPlugBI SourcePlugIn { get; }
            bool CloseAfterCreate { get; }
            PWStatusBarPanel[] StatusBarPanels { get; }
            PWToolBar[] ToolBars { get; }
            PWTabPage[] PropertyPages { get; }
    }

    public interface IHostBI
    {
            object GetPlugInForm(IPlugBI a_objPlugIn, int a_intFormID);
            void CreatePlugInForm(IPlugBI a_objPlugIn, int a_intFormID, object a_objData, PlugInFormFlags a_enFlags);
            void Execute(PlugCmd a_objPlugCmd);
            HostAppInfo GetAppInfo();
            void ErrorMessage(bool a_blnLog, string a_strMessage);
            Form MainForm { get; }
    }

    public partial class PlugCmd
    {
            public PlugCmd(IPlugBI a_objSource, string a_strTarget, string a_strCmd, object a_objArgIn) { }
            public string Cmd { get; set; }
            public object ArgIn { get; set; }
            public object ArgOut { get; set; }
    }

    public partial class HostAppInfo
    {
            public object Database { get; set; }
    }

    public partial class PWMenuItem : System.Windows.Forms.MenuItem
    {
            public PWMenuItem(string a_strText, string a_strParentMenu, IPlugBI a_objOwner) { }
    }

    public delegate void PWContextMenuClickedEventHandler(object sender, PWContextMenuClickedEventArgs e);

    public partial class PWContextMenuClickedEventArgs : EventArgs
    {
            public PWObject PWObject { get; set; }
    }

    public partial class PWContextMenuItem
    {
            public PWContextMenuItem(string a_strText, ObjectType a_enObjectType, IPlugBI a_objOwner, PWContextMenuClickedEventHandler a_objHandler) { }
    }

    public partial class PWTabPage
    {
            public PWTabPage(string a_strText, IPlugBI a_objOwner, Control a_objPropertyPageControl) { }
            public Control PropertyPageControl { get; set; }
    }

    public partial class PWStatusBarPanel
    {
    }

    public partial class PWToolBar
    {
    }

    public partial class PlugInPropertiesEventArgs : EventArgs
    {
            public PWTabPage PWTabPageControl { get; set; }
    }

    public enum PlugInFormFlags
    {
        None,
        MDIChild,
    }


}
