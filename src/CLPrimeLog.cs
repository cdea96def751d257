/*
 * Plugs the PrimeLog logger family into the host application: it supplies menu items, a context
 * menu entry, a property page and four MDI forms (program, readback, auto-calibration, read-site
 * selection), and also serves as a remote database client. The constructor loads communication
 * settings from the config file. Init and ApplyProperties then push those settings to the
 * "PWAutoDial" plug-in through the host, and ApplyProperties also saves them and hands them to any
 * open program or readback form. The host, the remote database server and the four menu items are
 * static, so every instance and the static helpers share them. Init reads m_objAutoCal, which only
 * the MenuItems getter assigns, so the host must read MenuItems before Init runs. A factory reset
 * runs on a worker thread while a modal progress dialog is shown, and private events carry the
 * result back to the UI thread.
 */
using System;
using System.Collections;
using System.Xml;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalleRex.PlugIn;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PrimeLogUI.Config;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogApplications;
using Valmebex.SerialComms;
using Valmebex.ModemComms;
using Valmebex.Utilities;

namespace DalleRex.PrimeLogUI
{
	/// <summary>
	/// Implements both the host plug-in contract and the remote database client contract. The host
	/// and the remote server are stored statically, so LogError and UsingRemoteDatabase can use
	/// them without an instance.
	/// </summary>
	public class CLPrimeLog : IPlugBI, IRemoteDatabaseClient
	{
        #region Public Properties
        /// <summary>
        /// Loaded from the config file, changed by ApplyProperties, and sent to "PWAutoDial" as
        /// "setalarmreceive".
        /// </summary>
        public bool AlarmReceive
        {
            get
            { return m_blnAlarmReceive; }
            set
            { m_blnAlarmReceive = value; }
        }

        /// <summary>
        /// Getter to retrieve the form to allow it to be called back in a OnApply event.
        /// </summary>
        public ProgramForm frmProgram 
        {
            get 
            {
                // Asks the host for this plug-in's open form with the Program ID on every read.
                // The "as" cast gives null when no such form is open, so two reads can return
                // different results if a form opens or closes in between.
                return ((IPlugBI)this).Host.GetPlugInForm(this, (int)FormID.Program) as ProgramForm;
            }
        }

        /// <summary>
        /// Getter to retrieve the form to allow it to be called back in a OnApply event.
        /// </summary>
        public ReadbackForm frmReadback
        {
            get
            {
                return ((IPlugBI)this).Host.GetPlugInForm(this, (int)FormID.Readback) as ReadbackForm;
            }
        }

        public AutoCalForm frmAutoCal
        {
            get
            {
                return ((IPlugBI)this).Host.GetPlugInForm(this, (int)FormID.AutoCal) as AutoCalForm;
            }
        }
        public ReadSiteSelection frmReadSite
        {
            get
            {
                return ((IPlugBI)this).Host.GetPlugInForm(this, (int)FormID.ReadSite) as ReadSiteSelection;
            }
        }

        /// <summary>
        /// Null until an "remotedatabase" command passes an IRemoteDatabaseServer to Exec.
        /// </summary>
        public static IRemoteDatabaseServer RemoteDatabase
        {
            get{return m_RemoteDatabase;}
        }
        #endregion

        #region Public Class methods
		/// <summary>
		/// Config errors are passed to LogError. If no host has been set yet, that only writes a
		/// warning to the application log, and the settings read after the failing step keep their
		/// defaults.
		/// </summary>
		public CLPrimeLog()
		{
			try
			{
				ReadConfigParams();
			}
			catch (Exception er)
			{
				CLPrimeLog.LogError(this,er);
			}
		}
		#endregion Public Class Methods

		#region IPlugBI members
		string IPlugBI.PlugID
		{
			get
			{
				// PlugID and Name both return the logger family string, so the host identifies
				// this plug-in by the same key used to match sites and configs.
				return PrimeLogConfig.LOGGER_FAMILY;
			}
		}

		string IPlugBI.Name
		{
			get
			{
				return PrimeLogConfig.LOGGER_FAMILY;
			}
		}

		string IPlugBI.Version
		{
			get
			{
				return "1.00.00";
			}
		}

		IHostBI IPlugBI.Host
		{
			get
			{
				return m_objHost;
			}
			set
			{
				m_objHost = value;
			}
		}

		/// <summary>
		/// Reports no action as supported, whatever string is passed.
		/// </summary>
		bool IPlugBI.Support( string strAction )
		{
			switch ( strAction )
			{
				default:
					return false;
			}
		}

		/// <summary>
		/// Dispatches on the command string. It returns true only for a handled command that
		/// matches this plug-in; unknown commands and other logger families fall through to false.
		/// </summary>
		bool IPlugBI.Exec( PlugCmd a_objPlugCommand )
		{
			switch (a_objPlugCommand.Cmd)
			{
				// For a site of this family the answer is always a null ArgOut with true.
				case "getstandbytimes":
					PWObject pw = a_objPlugCommand.ArgIn as PWObject;
					PWObject stSite = (PWObject)pw.GetAssociatedSite();
					if(stSite.LoggerFamily == PrimeLogConfig.LOGGER_FAMILY)
					{
						a_objPlugCommand.ArgOut = null;
						return true;
					}
					break;
				case "getloggerconfig":
					// The select logger dialog object is asking for our logger config object.

					// Check the logger family to see if its the one supported by this plugin.
					string family = a_objPlugCommand.ArgIn as string;
					if (family == PrimeLogConfig.LOGGER_FAMILY)
					{
						// return the logger config object of this logger.
						a_objPlugCommand.ArgOut = new PrimeLogConfig();
						return true;
					}
					break;
				// Stores the server statically and registers this object, so the server can later
				// call Program and Readback on it. A non-server ArgIn returns false and keeps any
				// earlier server.
				case "remotedatabase":
					IRemoteDatabaseServer remoteDatabase = a_objPlugCommand.ArgIn as IRemoteDatabaseServer;
					if(remoteDatabase == null)
					{
						return false;
					}
					m_RemoteDatabase = remoteDatabase;
					m_RemoteDatabase.Register(this);
					return true;
				case "newsiteavailable":
					// Return the unique logger family string.
					a_objPlugCommand.ArgOut = PrimeLogConfig.LOGGER_FAMILY;
					return true;
				// ArgIn is expected to be an ArrayList whose first element names the family. Even
				// when the program form is opened, the break leads to the final return false.
				case "createnewsite":
					ArrayList newSiteCommandArgs = a_objPlugCommand.ArgIn as ArrayList;
					if((newSiteCommandArgs != null)&&(newSiteCommandArgs[0].ToString().Equals(PrimeLogConfig.LOGGER_FAMILY)))
					{
						// Getting here means we want to creat a new Site of this logger type.
						// Use the Host app to put up a program dialog.
						m_objHost.CreatePlugInForm(this, (int)FormID.Program, null,PlugInFormFlags.MDIChild);
					}
					
					break;
			}
			return false;
		}

		/// <summary>
		/// Sends modem, serial, alarm-receive and comms settings to "PWAutoDial", then fetches the
		/// database from the host. Any exception skips the remaining steps, so m_objDataBase can
		/// stay null, and a message box shows the stack trace.
		/// </summary>
		void IPlugBI.Init()
		{
			try
			{
				PlugCmd objPlugCommand = new PlugCmd(this, "PWAutoDial", "setmodemportsettings", m_objModemPortSettings);
				m_objHost.Execute(objPlugCommand);

				objPlugCommand = new PlugCmd(this, "PWAutoDial", "setserialportsettings", m_objSerialPortSettings);
				m_objHost.Execute(objPlugCommand);

                // AutoCalForm is built with only the serial settings (see CreateForm), so its menu
                // item is enabled for every setting except Dialup.
                if (m_enCommsSetting == enCommsSettings.Dialup)
                {
                    m_objAutoCal.Enabled=false;  
                }
                else
                {
                    m_objAutoCal.Enabled = true;
                }

				objPlugCommand = new PlugCmd(this, "PWAutoDial", "setalarmreceive", m_blnAlarmReceive);
				m_objHost.Execute(objPlugCommand);

                objPlugCommand = new PlugCmd(this, "PWAutoDial", "setcommssettings", m_enCommsSetting);
                m_objHost.Execute(objPlugCommand);
			    
				// Cast to DataBase and later handed to the readback form and to the read-site
				// selection form.
				HostAppInfo objHostInfo = m_objHost.GetAppInfo();
				m_objDataBase = (DataBase)objHostInfo.Database;
			}
			catch(Exception exp)
			{
				MessageBox.Show(string.Format("Init Error!\r\nHost = {0}\r\nError = {1}",
					m_objHost == null ? "null" : "not null",
					exp.StackTrace));
			}
		}

		void IPlugBI.Term()
		{
		}

        /// <summary>
        /// Called back by the host after CreatePlugInForm. An ID not listed here returns null.
        /// Program and Readback get the settings fields by ref, so their constructors may replace
        /// this plug-in's settings objects.
        /// </summary>
        IPlugInForm IPlugBI.CreateForm(int iPlugInFormID, object objData)
        {
            IPlugInForm objPlugInForm = null;

            switch((FormID)iPlugInFormID)
            {
                case FormID.Program:
				    // Initialise is called right after construction with this plug-in and the
				    // host.
				    objPlugInForm = new ProgramForm(this, ref m_objSerialPortSettings,
                        ref m_objModemPortSettings, m_enCommsSetting);
				    (objPlugInForm as ProgramForm).Initialise(this, m_objHost);
                    break;
                case FormID.Readback:
				    objPlugInForm = new ReadbackForm(this, ref m_objSerialPortSettings,
                        ref m_objModemPortSettings, m_enCommsSetting);
				    (objPlugInForm as ReadbackForm).Initialise(this, m_objHost, m_objDataBase);
                    break;
                case FormID.AutoCal:
                    objPlugInForm = new AutoCalForm(this, ref m_objSerialPortSettings, m_enCommsSetting);
                    break;
                case FormID.ReadSite:
                    // objData is the database that the dialup branch of mnuPrimeLogReadback passes
                    // in. A non-DataBase value arrives as null.
                    objPlugInForm = new ReadSiteSelection(this, objData as DataBase, false);
                    break;
            }
            return objPlugInForm;
        }

        /// <summary>
        /// This plug-in adds no status bar panels and no toolbars.
        /// </summary>
        PWStatusBarPanel[] IPlugBI.StatusBarPanels
        {
            get
            {
                return null;
            }
        }

        PWToolBar[] IPlugBI.ToolBars
        {
            get
            {
                return null;
            }
        }

		/// <summary>
		/// Each read builds new menu items and overwrites the static fields, so only the most
		/// recently returned items are the ones the other methods enable and disable. The order is
		/// Program, Readback, AutoCal, a "-" separator and Reset, all under the PrimeLog heading.
		/// </summary>
		PWMenuItem[] IPlugBI.MenuItems
		{
			get
			{
				m_objProgram = new PWMenuItem(resourceManager.GetString("srProgram"), resourceManager.GetString("srPrimeLog"), this);
                m_objProgram.Click += new EventHandler(mnuPrimeLogProgram);
				m_objReadback = new PWMenuItem(resourceManager.GetString("srReadback"), resourceManager.GetString("srPrimeLog"), this);
                m_objReadback.Click += new EventHandler(mnuPrimeLogReadback);
				m_objAutoCal = new PWMenuItem(resourceManager.GetString("srPresAutocal")+"...", resourceManager.GetString("srPrimeLog"), this);
                m_objAutoCal.Click += new EventHandler(mnuPrimeLogAutocal);
                PWMenuItem objMniSep = new PWMenuItem("-",resourceManager.GetString("srPrimeLog"), this);
				m_mniReset = new PWMenuItem(resourceManager.GetString("srReset"), resourceManager.GetString("srPrimeLog"), this);
                m_mniReset.Click += new EventHandler(m_mniReset_Click);
                return new PWMenuItem[]{m_objProgram, m_objReadback, m_objAutoCal, objMniSep, m_mniReset};
			}
		}

        /// <summary>
        /// Only the PrimeLog family gets an entry: a single Program item for site objects, routed
        /// to ProgramContextLocal_Click. Other families get null.
        /// </summary>
        PWContextMenuItem[] IPlugBI.ContextMenuItems(string a_strLoggerName, PWObject objPWObject)
        {
            if(a_strLoggerName == PrimeLogConfig.LOGGER_FAMILY)
            {
                PWContextMenuItem objContextMenuItem;
                objContextMenuItem = new PWContextMenuItem(resourceManager.GetString("srProgram"),
                    ObjectType.CLSite, this, new PWContextMenuClickedEventHandler (ProgramContextLocal_Click));

                return new PWContextMenuItem[]{objContextMenuItem};
            }

            return null;
        }

		/// <summary>
		/// Re-reads the config file on every call, so the page starts from the saved values rather
		/// than from values that were never applied. The stored comm port is also copied into the
		/// serial settings the page receives.
		/// </summary>
		PWTabPage[] IPlugBI.PropertyPages
		{
			get
			{
				// a PWTabPage collection will allow plugins to define more than one set of property tab sheets
				ConfigFile objConfigFile = new ConfigFile();
				
				m_bytCommPort = objConfigFile.GetByte(resourceManager.GetString("srPrimeLog"),resourceManager.GetString("srCommPort"), m_bytCommPort);
				m_strDeviceName = objConfigFile.GetString(resourceManager.GetString("srPrimeLog"), "Modem", m_strDeviceName);
				m_enCommsSetting = (enCommsSettings)Enum.Parse(typeof(enCommsSettings), objConfigFile.GetString(PrimeLogConfig.LOGGER_FAMILY, "CommSettings", m_enCommsSetting.ToString()));
				m_blnAlarmReceive = objConfigFile.GetBoolean("PrimeLog", "AlarmReceive", m_blnAlarmReceive);

				m_objSerialPortSettings.Port = m_bytCommPort;

				return new PWTabPage[]{new PWTabPage(resourceManager.GetString("srPrimeLog"), this, 
					   new Valmebex.ModemComms.ModemSetupControl(m_blnAlarmReceive, m_enCommsSetting, m_objModemPortSettings, m_objSerialPortSettings))};
			}
		}

		/// <summary>
		/// Alarm-receive is sent only when it changed, while modem, serial and comms settings and
		/// "initialiseautodial" are sent every time. The settings are then saved and passed to any
		/// open program or readback form.
		/// </summary>
		void IPlugBI.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
		{
			//this is called when OK is clicked on properties
			bool blnAlarmOld = m_blnAlarmReceive;
			PlugCmd objPlugCommand;
			ConfigFile objConfigFile = new ConfigFile();

			// get Comms device from dialog object.
			ModemSetupControl objControl = (ModemSetupControl)e.PWTabPageControl.PropertyPageControl;
			m_objSerialPortSettings = objControl.GetNewSerialSettings();
			m_objModemPortSettings = objControl.GetNewModemSettings();
			// A true result from GetModemSettings selects Dialup; anything else selects Hardware.
			m_enCommsSetting = objControl.GetModemSettings() ? enCommsSettings.Dialup : enCommsSettings.Hardware;
            if (m_enCommsSetting == enCommsSettings.Dialup)
            {
                m_objAutoCal.Enabled=false;  
            }
            else
            {
                m_objAutoCal.Enabled = true;
            }
			m_blnAlarmReceive = objControl.AlarmReceive;

			// has alarm receiving been updated
			if (blnAlarmOld != m_blnAlarmReceive)
			{
				// pass new alarm receive value.
			    objPlugCommand = new PlugCmd(this, "PWAutoDial", "setalarmreceive", m_blnAlarmReceive);
			    m_objHost.Execute(objPlugCommand);
			}

			objPlugCommand = new PlugCmd(this, "PWAutoDial", "setmodemportsettings", m_objModemPortSettings);
			m_objHost.Execute(objPlugCommand);

			objPlugCommand = new PlugCmd(this, "PWAutoDial", "setserialportsettings", m_objSerialPortSettings);
			m_objHost.Execute(objPlugCommand);

			objPlugCommand = new PlugCmd(this, "PWAutoDial", "setcommssettings", m_enCommsSetting);
			m_objHost.Execute(objPlugCommand);

			objPlugCommand = new PlugCmd(this, "PWAutoDial", "initialiseautodial", m_blnAlarmReceive);
			m_objHost.Execute(objPlugCommand);

			// save new settings.
			objConfigFile.SetByte(resourceManager.GetString("srPrimeLog"), "CommPort", m_objSerialPortSettings.Port);
			objConfigFile.SetString(resourceManager.GetString("srPrimeLog"), "Modem", m_objModemPortSettings.DeviceName);
			objConfigFile.SetString(resourceManager.GetString("srPrimeLog"), "CommSettings", m_enCommsSetting.ToString());
			objConfigFile.SetBoolean(resourceManager.GetString("srPrimeLog"), "AlarmReceive", m_blnAlarmReceive);

			if (frmProgram != null)
			{
				frmProgram.UpdateCommsSettings(m_objSerialPortSettings, m_objModemPortSettings);
			}
			if (frmReadback != null)
			{
				frmReadback.UpdateCommsSettings(m_objSerialPortSettings, m_objModemPortSettings);
			}
		}
		#endregion

		#region Private Methods
		private void Program()
		{
			CreateProgramFrm();
		}

		/// <summary>
		/// Used by the remote database path. If the host does not produce a program form, the XML
		/// is never parsed.
		/// </summary>
		private void Program(XmlDocument xmlDoc)
		{
			CreateProgramFrm();
			if (frmProgram != null)
			{
				PrimeLogConfig config = new PrimeLogConfig();
				config.LoadXMLData(xmlDoc);
				frmProgram.LoadConfig(config);
			}
		}

		/// <summary>
		/// Does nothing for a null object. Otherwise it disables Readback and AutoCal and records
		/// Program as the last form before opening it with the site's config.
		/// </summary>
		private void Program(PWObject pw)
		{
			// Context menu program command.
			if(pw!=null)
			{
				m_objReadback.Enabled=false;
				m_objAutoCal.Enabled = false;

                CLPrimeLog.LastFormCreated = FormID.Program;

                CreateProgramFrm();

                if (frmProgram != null)
                {
                    frmProgram.LoadConfig(pw);
                }
			}
		}

		/// <summary>
		/// Keeps only one of the three working forms open. The readback form is passed to SetLogger
		/// before it is closed, so the program form receives it while it still exists.
		/// </summary>
		private void CreateProgramFrm()
		{
			m_objHost.CreatePlugInForm(this, (int)FormID.Program, null, PlugInFormFlags.MDIChild);

			if (frmProgram != null)
			{
				if (frmReadback != null)
				{
					frmProgram.SetLogger(frmReadback);
					frmReadback.Close();
				}
				if (frmAutoCal != null)
				{
					frmAutoCal.Close();
				}
			}
		}

		/// <summary>
		/// ShowDialog blocks until one of the two handlers, posted back from the worker thread,
		/// closes the progress form. The thread is started with the form so it can pass it back
		/// through the events.
		/// </summary>
		private void m_mniReset_Click(object sender, EventArgs e)
		{
			if(MessageBox.Show(resourceManager.GetString("srResetMessage"),
				resourceManager.GetString("srPrimeLog"), MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning) == DialogResult.Yes)
			{
                ProgressForm frmProgress = new ProgressForm();

                frmProgress.Text = resourceManager.GetString("srPrimeLog");
                frmProgress.SetTextAndLength(resourceManager.GetString("srReset"), true);
                frmProgress.UpdateNameOfFile(resourceManager.GetString("srPrimeLog"));
                frmProgress.HideAnimation();
                frmProgress.ShowMarquee();

                // The handlers are added on every confirmed reset, and whichever runs removes both.
                ResetComplete+=new ResetCompleteCallback(CLPrimeLog_ResetComplete);
                ResetFailed+=new ResetFailedCallback(CLPrimeLog_ResetFailed);
                
                Thread thResetThread = new Thread(new ParameterizedThreadStart(ResetThread));
                thResetThread.Start(frmProgress);

                frmProgress.ShowDialog(m_objHost.MainForm);
			}
		}

        /// <summary>
        /// Raised on the worker thread, so it first re-posts itself to the main form's thread with
        /// BeginInvoke. On that thread it unhooks both handlers, closes and disposes the progress
        /// form, and shows the message owned by the main form. Unhooking with a new delegate
        /// instance works because delegates compare equal by target and method.
        /// </summary>
        private void CLPrimeLog_ResetFailed(string message, ProgressForm frm)
        {
            if(m_objHost.MainForm.InvokeRequired)
            {
                ResetFailedCallback d = new ResetFailedCallback(CLPrimeLog_ResetFailed);
                m_objHost.MainForm.BeginInvoke(d, new object[]{message, frm});
            }
            else
            {
                ResetFailed -= new ResetFailedCallback(CLPrimeLog_ResetFailed);
                ResetComplete -= new ResetCompleteCallback(CLPrimeLog_ResetComplete);
                frm.Close();
                frm.Dispose();
                MessageBox.Show(m_objHost.MainForm, message);
            }
        }

        /// <summary>
        /// Follows the same thread hop as CLPrimeLog_ResetFailed but shows no message.
        /// </summary>
        private void CLPrimeLog_ResetComplete(ProgressForm frm)
        {
            if(m_objHost.MainForm.InvokeRequired)
            {
                ResetCompleteCallback d = new ResetCompleteCallback(CLPrimeLog_ResetComplete);
                m_objHost.MainForm.BeginInvoke(d, new object[] {frm});
            }
            else
            {
                ResetComplete -= new ResetCompleteCallback(CLPrimeLog_ResetComplete);
                ResetFailed -= new ResetFailedCallback(CLPrimeLog_ResetFailed);
                frm.Close();
                frm.Dispose();
            }
        }

        /// <summary>
        /// Private delegates and events connect ResetThread to the UI-side handlers that
        /// m_mniReset_Click attaches.
        /// </summary>
        private delegate void ResetCompleteCallback(ProgressForm frm);
        private delegate void ResetFailedCallback(string message, ProgressForm frm);

        private event ResetFailedCallback ResetFailed;
        private event ResetCompleteCallback ResetComplete;


        /// <summary>
        /// Runs on the worker thread. A Hardware setting builds the logger from the serial
        /// settings; any other setting uses the modem settings. A Disconnected result from
        /// FactoryReset reports failure; any other result waits 5000 ms and then reports
        /// completion. An exception logs its message and any inner exception as warnings and is
        /// also reported as failure.
        /// </summary>
        private void ResetThread(object frm)
        {
            try
            {
                Logger objLogger=null;
                if(m_enCommsSetting == enCommsSettings.Hardware)
                {
                    objLogger = new DalleRex.PrimeLogControl.Logger(m_objSerialPortSettings);
                }
                else
                {
                    objLogger = new Logger(m_objModemPortSettings);
                }
                if(objLogger.FactoryReset() == enComms.Disconnected)
                {
                    ResetFailed(resourceManager.GetString("srResetFailed"), frm as ProgressForm);
                }
                else
                {
                    Thread.Sleep(5000);
                    ResetComplete(frm as ProgressForm);
                }
            }
            catch(Exception e)
            {
                ApplicationLog.Instance.Message(DateTime.Now, "Warning", e.Message.ToString());
                if (e.InnerException != null)
                {
                    ApplicationLog.Instance.Message(DateTime.Now, "Warning", e.InnerException.ToString());
                }
                ResetFailed(resourceManager.GetString("srResetFailed"), frm as ProgressForm);
            }
        }

		/// <summary>
		/// Acts only when a PWMenuItem raised the click. It does not disable the other menu items.
		/// </summary>
		private void mnuPrimeLogProgram(object sender, EventArgs e)
		{
			if (sender is PWMenuItem) 
            {
				Program();
			}
		}

        private void ProgramContextLocal_Click(object sender, PWContextMenuClickedEventArgs e)	
		{
			Program(e.PWObject);
		}

        /// <summary>
        /// Disables Program and AutoCal and records Readback as the last form even when the sender
        /// is not a PWMenuItem. For Dialup it opens the read-site selection with the database and
        /// returns, leaving any program or auto-calibration form open. Otherwise the program form
        /// is passed to SetLogger before it is closed.
        /// </summary>
        private void mnuPrimeLogReadback(object sender, EventArgs e)
        {
            m_objProgram.Enabled=false;
            m_objAutoCal.Enabled = false;

            CLPrimeLog.LastFormCreated = FormID.Readback;

            // Determine which logger to popup.

            if (sender is PWMenuItem)
            {
                if (m_enCommsSetting == enCommsSettings.Dialup)
                {
                    // Setting up the commuscation type drive a completely different read "layout" form.
                    // Basically we have to broadcast a dialog server event.
                    m_objHost.CreatePlugInForm(this,(int)FormID.ReadSite,m_objDataBase,PlugInFormFlags.MDIChild);
                    return;
                }
                m_objHost.CreatePlugInForm(this, (int)FormID.Readback, null, PlugInFormFlags.MDIChild);
                if (frmProgram != null)
                {
                    frmReadback.SetLogger(frmProgram);
                    frmProgram.Close();
                }
                if ( frmAutoCal != null )
                {
                    frmAutoCal.Close();
                }
            }
        }

        /// <summary>
        /// Disables Program and Readback, then closes both of those forms once the auto-calibration
        /// form is requested. LastFormCreated is left unchanged here.
        /// </summary>
        private void mnuPrimeLogAutocal(object sender, EventArgs e)
        {
            m_objProgram.Enabled=false;
            m_objReadback.Enabled=false;

            if (sender is PWMenuItem)
            {
                m_objHost.CreatePlugInForm(this, (int)FormID.AutoCal, null, PlugInFormFlags.MDIChild);
                if (frmProgram != null)
                {
                    frmProgram.Close();
                }
                if ( frmReadback != null )
                {
                    frmReadback.Close();
                }
            }
        }

		/// <summary>
		/// Makes sure the stored text always has a decimal part. For example, 2.0 gives "2", which
		/// has no separator, so it is written as "2.0"; 0.045 stays "0.045". The separator comes
		/// from the number format of the current culture, as ToString writes it.
		/// </summary>
		private string ConvertDoubleWithAtLeast1DecimalPlace(double dValue)
		{
            string sValue = dValue.ToString();

            // Only the first character of the separator string is searched for.
            char cSep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            int iPos = sValue.IndexOf(cSep);

            // "F1" also uses the current culture, so under a comma culture 2.0 is stored as "2,0".
            // A value that ToString writes in exponent form also lacks a separator: 1E+20 becomes
            // "100000000000000000000.0".
            if (iPos < 0)
            {
                sValue = dValue.ToString("F1");
            }

            return sValue;
		}

		/// <summary>
		/// Each read falls back to the field's current value: port 1, an empty device name, the
		/// enum's default and false. An unknown CommSettings text makes Enum.Parse throw, which
		/// ends this method before the ports are built.
		/// </summary>
		private void ReadConfigParams()
		{
			ConfigFile objConfigFile = new ConfigFile();
			m_bytCommPort = objConfigFile.GetByte(PrimeLogConfig.LOGGER_FAMILY,"CommPort", m_bytCommPort);
			m_strDeviceName = objConfigFile.GetString(PrimeLogConfig.LOGGER_FAMILY, "Modem", m_strDeviceName);
			m_enCommsSetting = (enCommsSettings)Enum.Parse(typeof(enCommsSettings), objConfigFile.GetString(PrimeLogConfig.LOGGER_FAMILY, "CommSettings", m_enCommsSetting.ToString()));
			m_blnAlarmReceive = objConfigFile.GetBoolean(PrimeLogConfig.LOGGER_FAMILY, "AlarmReceive", m_blnAlarmReceive);

			// create new serial port settings. Default values are for PL using optical direct.
			m_objSerialPortSettings = new SerialPortSettings(m_bytCommPort, BaudRate.BaudRate19200, Valmebex.SerialComms.Parity.None, 8, Valmebex.SerialComms.StopBits.One, Valmebex.SerialComms.FlowControl.None);

			// Create modem
			m_objModemPortSettings = new ModemPortSettings();
			m_objModemPortSettings.DeviceName = m_strDeviceName;
			ModemPort objModemPort = new ModemPort();
			ModemPort.NumberOfDevices();
			Lines lines = ModemPort.Lines;
			// Picks the first valid line whose name equals the stored device name. If none
			// matches, CurrentLine is not set.
			foreach (Line line in lines) 
			{
				if (line.LineValid)
				{
						if (line.LineName == m_strDeviceName)
						{
							m_objModemPortSettings.CurrentLine = line;
							break;
						}
				}
			}

            // read chlorine calibration params from file.

            if (!objConfigFile.AttributeExists(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "spanV"))
            {
                // Each calibration default is written only when its key is missing, so values
                // already in the file are kept.
                objConfigFile.SetString(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "spanV", ConvertDoubleWithAtLeast1DecimalPlace(0.3));
            }

            if (!objConfigFile.AttributeExists(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "defaultOffsetV"))
            {
                objConfigFile.SetString(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "defaultOffsetV", ConvertDoubleWithAtLeast1DecimalPlace(0.045));
            }

            if (!objConfigFile.AttributeExists(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "defaultOffsetMgL"))
            {
                objConfigFile.SetString(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "defaultOffsetMgL", ConvertDoubleWithAtLeast1DecimalPlace(0.15));
            }

            if (!objConfigFile.AttributeExists(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "gain"))
            {
                objConfigFile.SetString(CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "gain", ConvertDoubleWithAtLeast1DecimalPlace(2.0));
            }

		}
        #endregion

        #region Static methods
        /// <summary>
        /// Builds one text from the parent's ToString, the message, the throwing type and method,
        /// the source and the exception type, then appends each inner message on a new line and all
        /// stack traces together. The text goes to the host's ErrorMessage, or a fixed warning goes
        /// to the application log when there is no host. If TargetSite is null, as for an exception
        /// that was never thrown, the exception this causes is caught below.
        /// </summary>
        public static void LogError(object parent, Exception ex)
        {
            try
            {
                string strErrorMessage="";
                string strStackTrace = ex.StackTrace;
                if (parent != null)
                {
                    strErrorMessage = parent.ToString() + ": " + ex.Message;
                }
                else
                {
                    strErrorMessage = ex.Message;
                }
             
                strErrorMessage = strErrorMessage + " " + ex.TargetSite.ReflectedType.Name + "." + ex.TargetSite.Name + "; ";
                strErrorMessage = strErrorMessage + ex.Source + " ";
                strErrorMessage = strErrorMessage + ex.GetType().ToString() + " ";

                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage = strErrorMessage + "\r\n" + ex.Message;
                    strStackTrace += ex.StackTrace;
                }


                if(m_objHost != null)
                {
                    m_objHost.ErrorMessage(true, strErrorMessage+"\r\n\r\n"+strStackTrace);
                }
                else
                {
                    ApplicationLog.Instance.Message(DateTime.Now, "Warning", "Host application has not initialised");
                }
            }
            catch(Exception exp)
            {
                // By now ex may already be the innermost exception, because the loop reassigns it.
                MessageBox.Show(string.Format("PrimeLog Log Error!\r\n m_objhost = {0}\r\n Parent = {1}\r\n original exception = {2}\r\n this exception = {3}", m_objHost == null ? "null" : "not null", parent==null?"null":"not null", ex.StackTrace, exp.StackTrace));
            }
        }
        #endregion
        #region IRemoteDatabaseClient Members

        public string LoggerFamily
        {
            get { return PrimeLogConfig.LOGGER_FAMILY; }
        }

        /// <summary>
        /// programLocal is not used, and true is returned whether or not a program form opened.
        /// </summary>
        public bool Program(XmlDocument doc, bool programLocal)
        {
            Program(doc);
            return true;
        }

        public bool Readback(XmlDocument doc, bool programLocal)
        {
            ModelessMessageBox.Show("Not implemented");
            return false;
        }

        #endregion



        #region Members
        /// <summary>
        /// Defaults used when the config file has no CommPort or Modem entry.
        /// </summary>
        private byte m_bytCommPort = 1;
        private string m_strDeviceName = "";

		// application settings.
		static private System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("PrimeLogUI.Language", System.Reflection.Assembly.GetExecutingAssembly());

		/// <summary>
		/// Static, so the last value set through any instance is shared by all of them.
		/// </summary>
		private static IRemoteDatabaseServer m_RemoteDatabase;
		private static IHostBI m_objHost;

		private SerialPortSettings m_objSerialPortSettings;
		private ModemPortSettings m_objModemPortSettings;
		private static int m_intNumberOfDevices = 0;
		/// <summary>
		/// Chooses between serial and modem settings for the reset, decides which readback form
		/// opens, and controls whether AutoCal is enabled.
		/// </summary>
		private enCommsSettings m_enCommsSetting;
		private bool m_blnAlarmReceive;
        private DataBase m_objDataBase;

		/// <summary>
		/// Cast to int as the form ID passed to the host, and cast back in CreateForm and the form
		/// getters.
		/// </summary>
		public enum FormID
		{
            Program,
            Readback,
            AutoCal,
            ReadSite
		}

        /// <summary>
        /// Starts as Readback. Context-menu programming sets it to Program, and the readback menu
        /// sets it to Readback.
        /// </summary>
        public static FormID LastFormCreated=FormID.Readback;

        /// <summary>
        /// Null until the MenuItems getter runs, and replaced on each later read.
        /// </summary>
        public static DalleRex.PlugIn.PWMenuItem m_objProgram = null;
        public static DalleRex.PlugIn.PWMenuItem m_objReadback = null;
        public static DalleRex.PlugIn.PWMenuItem m_objAutoCal = null;
        public static DalleRex.PlugIn.PWMenuItem m_mniReset = null;

        /// <summary>
        /// True only when the application type is BinocularsServer and a remote server has been
        /// registered through Exec.
        /// </summary>
        public static bool UsingRemoteDatabase()
        {
            if (DalleRex.CommonLib.SystemSettings.Instance.Application == DalleRex.CommonLib.SystemSettings.AppType.BinocularsServer && RemoteDatabase != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Constants
        /// <summary>
        /// Config section where ReadConfigParams writes any missing chlorine calibration defaults.
        /// </summary>
        public const string CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION = "ChlorineCalibrationSettings";

        #endregion
    }
}
