/*
 * Reads a logger's configuration, downloads its logged and event data into a database, and can
 * poll the logger's current channel values on a timer. The constructor takes the database from the
 * host and builds a Logger through CreateLogger, which hooks the logger's DataRead and
 * ProgressBarUpdate events to this form. A readback confirms the connection (serial only), shows
 * the progress dialog, re-reads the configuration if needed, and sets the time range from the
 * radio buttons. It then reads, disconnects, and saves event data and then logged data. Its
 * finally block always replaces primeLog with a fresh Logger that keeps the serial number, phone
 * number and site name. The shared m_ProgressFrm receives progress updates while it is non-null,
 * and its cancel sets AbortClicked on the logger.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using System.Reflection;
using System.Resources;
using System.Globalization;

using Valmebex.SerialComms;
using Valmebex.ModemComms;
using Valmebex.Utilities;
using DalleRex.CommonData;
using DalleRex.ToolBox;
using DalleRex.PlugIn;
using DalleRex.DataBaseLibrary;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogUI.Config;

namespace DalleRex.PrimeLogUI
{
	/// <summary>
	/// Reads back logged data and current values from a logger.
	/// </summary>
	public class ReadbackForm : System.Windows.Forms.Form, IPlugInForm
		{
		const int intHalfWindowHeight = 230;
		const int intFullWindowHeight = 425;
		/// <summary>
		/// Passed to every Logger built by CreateLogger; UpdateCommsSettings changes only its Port.
		/// </summary>
		private Valmebex.SerialComms.SerialPortSettings	m_objSerialPortSettings;
		private Valmebex.ModemComms.ModemPortSettings	m_objModemPortSettings;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only through Initialise and passed on to the save methods after a readback.
		/// </summary>
		internal IPlugBI m_objThis;
		private	System.Windows.Forms.Button		buttonReadback;
		private	System.Windows.Forms.Button		buttonReadConfig;
		private System.Windows.Forms.RadioButton		radioReadBetween;
		private System.Windows.Forms.RadioButton		radioReadSince;
		private System.Windows.Forms.RadioButton		radioReadAll;
		private System.Windows.Forms.TextBox				SiteName;
		private System.Windows.Forms.Label				SiteNameLabel;
		private System.Windows.Forms.Label				SerNoLabel;
		private System.Windows.Forms.TextBox				SerialNumber;
		/// <summary>
		/// Set only through Initialise; the logged-data save path uses it to execute the host
		/// command.
		/// </summary>
		internal	IHostBI m_objHost;
		private System.Windows.Forms.DateTimePicker dtpStart;
		private System.Windows.Forms.DateTimePicker dtpEnd;
		private System.Windows.Forms.Label lblAnd;
		private System.Windows.Forms.Label labelAnalogue2;
		private System.Windows.Forms.Label labelAnalogue1;
		private System.Windows.Forms.TextBox textAnalogue2;
		private System.Windows.Forms.TextBox textAnalogue1;
		private System.Windows.Forms.CheckBox checkCurrentValues;
		private System.Windows.Forms.Label labelDig2aTotal;
		private System.Windows.Forms.Label labelDigital2a;
		private System.Windows.Forms.Label labelDig1aTotal;
		private System.Windows.Forms.Label labelDigital1a;
		private System.Windows.Forms.Label labelDig2bTotal;
		private System.Windows.Forms.Label labelDigital2b;
		private System.Windows.Forms.Label labelDig1bTotal;
		private System.Windows.Forms.Label labelDigital1b;
		private System.Windows.Forms.TextBox textDig2bTotal;
		private System.Windows.Forms.TextBox textDigital2b;
		private System.Windows.Forms.TextBox textDig1bTotal;
		private System.Windows.Forms.TextBox textDigital1b;
		private System.Windows.Forms.TextBox textDig2aTotal;
		private System.Windows.Forms.TextBox textDigital2a;
		private System.Windows.Forms.TextBox textDig1aTotal;
		private System.Windows.Forms.TextBox textDigital1a;
		/// <summary>
		/// Ticks every 5000 ms (set in InitializeComponent) and drives current-value polling
		/// through UpdateValues.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label labelAnalogue1Units;
		private System.Windows.Forms.Label labelAnalogue2Units;
		private System.Windows.Forms.Label labelDig1aUnits;
		private System.Windows.Forms.Label labelDig1aTotalUnits;
		private System.Windows.Forms.Label labelDig1bTotalUnits;
		private System.Windows.Forms.Label labelDig1bUnits;
		private System.Windows.Forms.Label labelDig2aTotalUnits;
		private System.Windows.Forms.Label labelDig2aUnits;
		private System.Windows.Forms.Label labelDig2bTotalUnits;
		private System.Windows.Forms.Label labelDig2bUnits;

		/// <summary>
		/// When Serial, each action first asks the user to connect the logger, and closing also
		/// re-enables the auto-cal menu; other settings skip the prompt.
		/// </summary>
		private enCommsSettings m_enCommsSettings;
		/// <summary>
		/// Stores the number on the current logger and mirrors it into the read-only text box;
		/// readback carries it over when primeLog is replaced.
		/// </summary>
		public string PhoneNumber
			{
			get
				{
				return primeLog.ThisPhoneNumber;
				}
			set
				{
				primeLog.ThisPhoneNumber = value;
				txtPhoneNumber.Text = value;
				}
			}
			/// <summary>
			/// Same pattern as PhoneNumber: the logger holds the value and the read-only SiteName
			/// box mirrors it.
			/// </summary>
			public string NameOfSite
			{
				get
				{
					return primeLog.SiteName;
				}
				set
				{
					primeLog.SiteName = value;
					SiteName.Text = value;
				}
			}
		/// <summary>
		/// Taken from the host in the constructor, possibly replaced by Initialise; receives each
		/// logging function from the DataRead event.
		/// </summary>
		private DataBase m_objDataBase;
		private System.Windows.Forms.TextBox txtPhoneNumber;
		private System.Windows.Forms.Label lblPhoneNumber;
		/// <summary>
		/// True while the current-values checkbox is checked; on closing it makes the form set
		/// AbortClicked on the logger.
		/// </summary>
		private bool m_blnCurrentValuesTest;
		private System.Windows.Forms.TextBox textAnalogue3;
		private System.Windows.Forms.Label labelAnalogue3Units;
		private System.Windows.Forms.TextBox textAnalogue4;
		private System.Windows.Forms.Label lblFlow1;
		private System.Windows.Forms.Label lblFlow2;
		private System.Windows.Forms.Label labelAnalogue4Units;
		/// <summary>
		/// Replaced after every readback and by SetLogger; only loggers built by CreateLogger get
		/// this form's DataRead and progress handlers.
		/// </summary>
		private DalleRex.PrimeLogControl.Logger primeLog;
		/// <summary>
		/// Null whenever no progress dialog is open; HandleProgress ignores updates while it is
		/// null.
		/// </summary>
		private  ProgressForm m_ProgressFrm;
		/// <summary>
		/// Stays false unless a remote database is in use; chooses between the remote database and
		/// the host/local save paths.
		/// </summary>
		private bool m_SaveRemote;

		/// <summary>
		/// Static so the static save methods can share it; GetString looks strings up in the
		/// current UI culture.
		/// </summary>
		private static ResourceManager resourceManager = new ResourceManager("PrimeLogUI.Language", Assembly.GetExecutingAssembly());

		void IPlugInForm.ApplyProperties(object sender, PlugIn.PlugInPropertiesEventArgs e)
			{
			}

		IPlugBI IPlugInForm.SourcePlugIn
			{
			get
				{
				return m_objSourcePlugIn;
				}
			}

		bool IPlugInForm.CloseAfterCreate
			{
			get
				{
				return false;
				}
			}
		/// <summary>
		/// This form adds no status bar panels, toolbars or property pages to the host, so these
		/// three members return null.
		/// </summary>
		PWStatusBarPanel[] IPlugInForm.StatusBarPanels
			{
			get
				{
				return null;
				}
			}
		PWToolBar[] IPlugInForm.ToolBars
			{
			get
				{
				return null;
				}
			}
		PWTabPage[] IPlugInForm.PropertyPages
			{
			get
				{
				return null;
				}
			}
		private IPlugBI m_objSourcePlugIn;
		/// <summary>
		/// Exposes whichever logger is current, so a reference taken before a readback points to
		/// the replaced object afterwards.
		/// </summary>
		public DalleRex.PrimeLogControl.Logger PrimeLog
		{
			get
			{
				return primeLog;
			}
		}

		// Constructors :

		public ReadbackForm(IPlugBI objSourcePlugIn, ref Valmebex.SerialComms.SerialPortSettings a_objSerialPortSettings, ref Valmebex.ModemComms.ModemPortSettings a_objModemPortSettings, Valmebex.SerialComms.enCommsSettings a_enCommsSettings)
			{
			// The remote-save flag is only read when a remote database is in use.
			if(CLPrimeLog.UsingRemoteDatabase())
				m_SaveRemote =  DalleRex.CommonData.LoggerConfig.SaveRemote();
			// Set before InitializeComponent so the form's resources and later GetString calls
			// resolve in the user's culture.
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			m_objSourcePlugIn = objSourcePlugIn;
			m_objDataBase = (DataBase)objSourcePlugIn.Host.GetAppInfo().Database;
			InitializeComponent();
			// Trims the client area to 10 pixels below the readback button, which hides the
			// current-values panel until the checkbox expands it.
			this.SetClientSizeCore(this.ClientSize.Width,buttonReadback.Bottom + 10);
			m_objSerialPortSettings = a_objSerialPortSettings;
			m_enCommsSettings = a_enCommsSettings;
			m_objModemPortSettings = a_objModemPortSettings;
			// CreateLogger builds from the fields, not its arguments, so the three assignments
			// above must come first.
			primeLog = CreateLogger(m_objSerialPortSettings, m_objModemPortSettings, m_enCommsSettings);
			// Checking radioReadAll here fires its CheckedChanged handler, which disables the date
			// pickers.
			PopulateControl();
			// These defaults are applied here only; loggers recreated in buttonReadback_Click's
			// finally block are not passed through this method.
			SetUpProgramStructure();

			}
		/// <summary>
		/// creates and initializes a rim logger object 
		/// </summary>
		/// <param name="a_objSerialPortSettings">port settings (port and baud rate)</param>
		/// <param name="a_objModemPortSettings">modem settings</param>
		/// <param name="a_enCommsSettings">serial or modem</param>
		private DalleRex.PrimeLogControl.Logger CreateLogger(Valmebex.SerialComms.SerialPortSettings a_objSerialPortSettings, Valmebex.ModemComms.ModemPortSettings a_objModemPortSettings, enCommsSettings a_enCommsSettings)
		{
			// Built from the form's fields m_enCommsSettings, m_objSerialPortSettings and
			// m_objModemPortSettings.
			DalleRex.PrimeLogControl.Logger logger = new Logger(m_enCommsSettings, m_objSerialPortSettings, m_objModemPortSettings);
			// Each logging function the logger reads is added to m_objDataBase by
			// primeLog_DataRead.
			logger.DataRead += new Logger.LoggingFunctionReadHandler(primeLog_DataRead);
			// Progress from the logger reaches the progress dialog through HandleProgress.
			logger.ProgressBarUpdate +=new Logger.ProgressBarUpdateEventHandler(this.HandleProgress);
			return	logger;
		}
		/// <summary>
		/// Overrides the database taken from the host in the constructor; until this runs,
		/// m_objThis and m_objHost are null when passed to the save methods.
		/// </summary>
		public void Initialise(IPlugBI a_objThis, IHostBI a_objHost, DataBase a_objDataBase)
			{
			m_objThis = a_objThis;
			m_objHost = a_objHost;
			m_objDataBase = a_objDataBase;
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			// Only managed components are released when disposing explicitly; the base class
			// always gets the call.
			if( disposing )
				{
				if (components != null) 
					{
					components.Dispose();
					}
				}

			base.Dispose( disposing );
			}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadbackForm));
			this.buttonReadback = new System.Windows.Forms.Button();
			this.buttonReadConfig = new System.Windows.Forms.Button();
			this.radioReadBetween = new System.Windows.Forms.RadioButton();
			this.radioReadSince = new System.Windows.Forms.RadioButton();
			this.radioReadAll = new System.Windows.Forms.RadioButton();
			this.SiteName = new System.Windows.Forms.TextBox();
			this.SiteNameLabel = new System.Windows.Forms.Label();
			this.SerNoLabel = new System.Windows.Forms.Label();
			this.SerialNumber = new System.Windows.Forms.TextBox();
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.dtpEnd = new System.Windows.Forms.DateTimePicker();
			this.lblAnd = new System.Windows.Forms.Label();
			this.labelDig2aTotal = new System.Windows.Forms.Label();
			this.labelDigital2a = new System.Windows.Forms.Label();
			this.labelAnalogue2 = new System.Windows.Forms.Label();
			this.labelDig1aTotal = new System.Windows.Forms.Label();
			this.labelDigital1a = new System.Windows.Forms.Label();
			this.labelAnalogue1 = new System.Windows.Forms.Label();
			this.textDig2aTotal = new System.Windows.Forms.TextBox();
			this.textDigital2a = new System.Windows.Forms.TextBox();
			this.textAnalogue2 = new System.Windows.Forms.TextBox();
			this.textDig1aTotal = new System.Windows.Forms.TextBox();
			this.textDigital1a = new System.Windows.Forms.TextBox();
			this.textAnalogue1 = new System.Windows.Forms.TextBox();
			this.checkCurrentValues = new System.Windows.Forms.CheckBox();
			this.labelDig2bTotal = new System.Windows.Forms.Label();
			this.labelDigital2b = new System.Windows.Forms.Label();
			this.labelDig1bTotal = new System.Windows.Forms.Label();
			this.labelDigital1b = new System.Windows.Forms.Label();
			this.textDig2bTotal = new System.Windows.Forms.TextBox();
			this.textDigital2b = new System.Windows.Forms.TextBox();
			this.textDig1bTotal = new System.Windows.Forms.TextBox();
			this.textDigital1b = new System.Windows.Forms.TextBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.labelAnalogue1Units = new System.Windows.Forms.Label();
			this.labelAnalogue2Units = new System.Windows.Forms.Label();
			this.labelDig1aUnits = new System.Windows.Forms.Label();
			this.labelDig1aTotalUnits = new System.Windows.Forms.Label();
			this.labelDig1bTotalUnits = new System.Windows.Forms.Label();
			this.labelDig1bUnits = new System.Windows.Forms.Label();
			this.labelDig2aTotalUnits = new System.Windows.Forms.Label();
			this.labelDig2aUnits = new System.Windows.Forms.Label();
			this.labelDig2bTotalUnits = new System.Windows.Forms.Label();
			this.labelDig2bUnits = new System.Windows.Forms.Label();
			this.lblPhoneNumber = new System.Windows.Forms.Label();
			this.txtPhoneNumber = new System.Windows.Forms.TextBox();
			this.textAnalogue3 = new System.Windows.Forms.TextBox();
			this.labelAnalogue3Units = new System.Windows.Forms.Label();
			this.textAnalogue4 = new System.Windows.Forms.TextBox();
			this.lblFlow1 = new System.Windows.Forms.Label();
			this.lblFlow2 = new System.Windows.Forms.Label();
			this.labelAnalogue4Units = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonReadback
			// 
			resources.ApplyResources(this.buttonReadback, "buttonReadback");
			this.buttonReadback.Name = "buttonReadback";
			this.buttonReadback.Click += new System.EventHandler(this.buttonReadback_Click);
			// 
			// buttonReadConfig
			// 
			resources.ApplyResources(this.buttonReadConfig, "buttonReadConfig");
			this.buttonReadConfig.Name = "buttonReadConfig";
			this.buttonReadConfig.Click += new System.EventHandler(this.buttonReadConfig_Click);
			// 
			// radioReadBetween
			// 
			resources.ApplyResources(this.radioReadBetween, "radioReadBetween");
			this.radioReadBetween.Name = "radioReadBetween";
			this.radioReadBetween.CheckedChanged += new System.EventHandler(this.radioReadBetween_CheckedChanged);
			// 
			// radioReadSince
			// 
			resources.ApplyResources(this.radioReadSince, "radioReadSince");
			this.radioReadSince.Name = "radioReadSince";
			this.radioReadSince.CheckedChanged += new System.EventHandler(this.radioReadSince_CheckedChanged);
			// 
			// radioReadAll
			// 
			resources.ApplyResources(this.radioReadAll, "radioReadAll");
			this.radioReadAll.Name = "radioReadAll";
			this.radioReadAll.CheckedChanged += new System.EventHandler(this.radioReadAll_CheckedChanged);
			// 
			// SiteName
			// 
			resources.ApplyResources(this.SiteName, "SiteName");
			this.SiteName.Name = "SiteName";
			this.SiteName.ReadOnly = true;
			// 
			// SiteNameLabel
			// 
			resources.ApplyResources(this.SiteNameLabel, "SiteNameLabel");
			this.SiteNameLabel.Name = "SiteNameLabel";
			// 
			// SerNoLabel
			// 
			resources.ApplyResources(this.SerNoLabel, "SerNoLabel");
			this.SerNoLabel.Name = "SerNoLabel";
			// 
			// SerialNumber
			// 
			resources.ApplyResources(this.SerialNumber, "SerialNumber");
			this.SerialNumber.Name = "SerialNumber";
			this.SerialNumber.ReadOnly = true;
			// 
			// dtpStart
			// 
			resources.ApplyResources(this.dtpStart, "dtpStart");
			this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStart.Name = "dtpStart";
			// 
			// dtpEnd
			// 
			resources.ApplyResources(this.dtpEnd, "dtpEnd");
			this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEnd.Name = "dtpEnd";
			// 
			// lblAnd
			// 
			resources.ApplyResources(this.lblAnd, "lblAnd");
			this.lblAnd.Name = "lblAnd";
			// 
			// labelDig2aTotal
			// 
			resources.ApplyResources(this.labelDig2aTotal, "labelDig2aTotal");
			this.labelDig2aTotal.Name = "labelDig2aTotal";
			// 
			// labelDigital2a
			// 
			resources.ApplyResources(this.labelDigital2a, "labelDigital2a");
			this.labelDigital2a.Name = "labelDigital2a";
			// 
			// labelAnalogue2
			// 
			resources.ApplyResources(this.labelAnalogue2, "labelAnalogue2");
			this.labelAnalogue2.Name = "labelAnalogue2";
			// 
			// labelDig1aTotal
			// 
			resources.ApplyResources(this.labelDig1aTotal, "labelDig1aTotal");
			this.labelDig1aTotal.Name = "labelDig1aTotal";
			// 
			// labelDigital1a
			// 
			resources.ApplyResources(this.labelDigital1a, "labelDigital1a");
			this.labelDigital1a.Name = "labelDigital1a";
			// 
			// labelAnalogue1
			// 
			resources.ApplyResources(this.labelAnalogue1, "labelAnalogue1");
			this.labelAnalogue1.Name = "labelAnalogue1";
			// 
			// textDig2aTotal
			// 
			resources.ApplyResources(this.textDig2aTotal, "textDig2aTotal");
			this.textDig2aTotal.Name = "textDig2aTotal";
			this.textDig2aTotal.ReadOnly = true;
			// 
			// textDigital2a
			// 
			resources.ApplyResources(this.textDigital2a, "textDigital2a");
			this.textDigital2a.Name = "textDigital2a";
			this.textDigital2a.ReadOnly = true;
			// 
			// textAnalogue2
			// 
			resources.ApplyResources(this.textAnalogue2, "textAnalogue2");
			this.textAnalogue2.Name = "textAnalogue2";
			this.textAnalogue2.ReadOnly = true;
			// 
			// textDig1aTotal
			// 
			resources.ApplyResources(this.textDig1aTotal, "textDig1aTotal");
			this.textDig1aTotal.Name = "textDig1aTotal";
			this.textDig1aTotal.ReadOnly = true;
			// 
			// textDigital1a
			// 
			resources.ApplyResources(this.textDigital1a, "textDigital1a");
			this.textDigital1a.Name = "textDigital1a";
			this.textDigital1a.ReadOnly = true;
			// 
			// textAnalogue1
			// 
			resources.ApplyResources(this.textAnalogue1, "textAnalogue1");
			this.textAnalogue1.Name = "textAnalogue1";
			this.textAnalogue1.ReadOnly = true;
			// 
			// checkCurrentValues
			// 
			resources.ApplyResources(this.checkCurrentValues, "checkCurrentValues");
			this.checkCurrentValues.Name = "checkCurrentValues";
			this.checkCurrentValues.CheckedChanged += new System.EventHandler(this.checkCurrentValues_Click);
			// 
			// labelDig2bTotal
			// 
			resources.ApplyResources(this.labelDig2bTotal, "labelDig2bTotal");
			this.labelDig2bTotal.Name = "labelDig2bTotal";
			// 
			// labelDigital2b
			// 
			resources.ApplyResources(this.labelDigital2b, "labelDigital2b");
			this.labelDigital2b.Name = "labelDigital2b";
			// 
			// labelDig1bTotal
			// 
			resources.ApplyResources(this.labelDig1bTotal, "labelDig1bTotal");
			this.labelDig1bTotal.Name = "labelDig1bTotal";
			// 
			// labelDigital1b
			// 
			resources.ApplyResources(this.labelDigital1b, "labelDigital1b");
			this.labelDigital1b.Name = "labelDigital1b";
			// 
			// textDig2bTotal
			// 
			resources.ApplyResources(this.textDig2bTotal, "textDig2bTotal");
			this.textDig2bTotal.Name = "textDig2bTotal";
			this.textDig2bTotal.ReadOnly = true;
			// 
			// textDigital2b
			// 
			resources.ApplyResources(this.textDigital2b, "textDigital2b");
			this.textDigital2b.Name = "textDigital2b";
			this.textDigital2b.ReadOnly = true;
			// 
			// textDig1bTotal
			// 
			resources.ApplyResources(this.textDig1bTotal, "textDig1bTotal");
			this.textDig1bTotal.Name = "textDig1bTotal";
			this.textDig1bTotal.ReadOnly = true;
			// 
			// textDigital1b
			// 
			resources.ApplyResources(this.textDigital1b, "textDigital1b");
			this.textDigital1b.Name = "textDigital1b";
			this.textDigital1b.ReadOnly = true;
			// 
			// timer1
			// 
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// labelAnalogue1Units
			// 
			resources.ApplyResources(this.labelAnalogue1Units, "labelAnalogue1Units");
			this.labelAnalogue1Units.Name = "labelAnalogue1Units";
			// 
			// labelAnalogue2Units
			// 
			resources.ApplyResources(this.labelAnalogue2Units, "labelAnalogue2Units");
			this.labelAnalogue2Units.Name = "labelAnalogue2Units";
			// 
			// labelDig1aUnits
			// 
			resources.ApplyResources(this.labelDig1aUnits, "labelDig1aUnits");
			this.labelDig1aUnits.Name = "labelDig1aUnits";
			// 
			// labelDig1aTotalUnits
			// 
			resources.ApplyResources(this.labelDig1aTotalUnits, "labelDig1aTotalUnits");
			this.labelDig1aTotalUnits.Name = "labelDig1aTotalUnits";
			// 
			// labelDig1bTotalUnits
			// 
			resources.ApplyResources(this.labelDig1bTotalUnits, "labelDig1bTotalUnits");
			this.labelDig1bTotalUnits.Name = "labelDig1bTotalUnits";
			// 
			// labelDig1bUnits
			// 
			resources.ApplyResources(this.labelDig1bUnits, "labelDig1bUnits");
			this.labelDig1bUnits.Name = "labelDig1bUnits";
			// 
			// labelDig2aTotalUnits
			// 
			resources.ApplyResources(this.labelDig2aTotalUnits, "labelDig2aTotalUnits");
			this.labelDig2aTotalUnits.Name = "labelDig2aTotalUnits";
			// 
			// labelDig2aUnits
			// 
			resources.ApplyResources(this.labelDig2aUnits, "labelDig2aUnits");
			this.labelDig2aUnits.Name = "labelDig2aUnits";
			// 
			// labelDig2bTotalUnits
			// 
			resources.ApplyResources(this.labelDig2bTotalUnits, "labelDig2bTotalUnits");
			this.labelDig2bTotalUnits.Name = "labelDig2bTotalUnits";
			// 
			// labelDig2bUnits
			// 
			resources.ApplyResources(this.labelDig2bUnits, "labelDig2bUnits");
			this.labelDig2bUnits.Name = "labelDig2bUnits";
			// 
			// lblPhoneNumber
			// 
			resources.ApplyResources(this.lblPhoneNumber, "lblPhoneNumber");
			this.lblPhoneNumber.Name = "lblPhoneNumber";
			// 
			// txtPhoneNumber
			// 
			resources.ApplyResources(this.txtPhoneNumber, "txtPhoneNumber");
			this.txtPhoneNumber.Name = "txtPhoneNumber";
			this.txtPhoneNumber.ReadOnly = true;
			// 
			// textAnalogue3
			// 
			resources.ApplyResources(this.textAnalogue3, "textAnalogue3");
			this.textAnalogue3.Name = "textAnalogue3";
			this.textAnalogue3.ReadOnly = true;
			// 
			// labelAnalogue3Units
			// 
			resources.ApplyResources(this.labelAnalogue3Units, "labelAnalogue3Units");
			this.labelAnalogue3Units.Name = "labelAnalogue3Units";
			// 
			// textAnalogue4
			// 
			resources.ApplyResources(this.textAnalogue4, "textAnalogue4");
			this.textAnalogue4.Name = "textAnalogue4";
			this.textAnalogue4.ReadOnly = true;
			// 
			// lblFlow1
			// 
			resources.ApplyResources(this.lblFlow1, "lblFlow1");
			this.lblFlow1.Name = "lblFlow1";
			// 
			// lblFlow2
			// 
			resources.ApplyResources(this.lblFlow2, "lblFlow2");
			this.lblFlow2.Name = "lblFlow2";
			// 
			// labelAnalogue4Units
			// 
			resources.ApplyResources(this.labelAnalogue4Units, "labelAnalogue4Units");
			this.labelAnalogue4Units.Name = "labelAnalogue4Units";
			// 
			// ReadbackForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelAnalogue4Units);
			this.Controls.Add(this.lblFlow2);
			this.Controls.Add(this.lblFlow1);
			this.Controls.Add(this.textAnalogue4);
			this.Controls.Add(this.labelAnalogue3Units);
			this.Controls.Add(this.textAnalogue3);
			this.Controls.Add(this.txtPhoneNumber);
			this.Controls.Add(this.lblPhoneNumber);
			this.Controls.Add(this.labelDig2bTotalUnits);
			this.Controls.Add(this.labelDig2bUnits);
			this.Controls.Add(this.labelDig2aTotalUnits);
			this.Controls.Add(this.labelDig2aUnits);
			this.Controls.Add(this.labelDig1bTotalUnits);
			this.Controls.Add(this.labelDig1bUnits);
			this.Controls.Add(this.labelDig1aTotalUnits);
			this.Controls.Add(this.labelDig1aUnits);
			this.Controls.Add(this.labelAnalogue2Units);
			this.Controls.Add(this.labelAnalogue1Units);
			this.Controls.Add(this.labelDig2bTotal);
			this.Controls.Add(this.labelDigital2b);
			this.Controls.Add(this.labelDig1bTotal);
			this.Controls.Add(this.labelDigital1b);
			this.Controls.Add(this.textDig2bTotal);
			this.Controls.Add(this.textDigital2b);
			this.Controls.Add(this.textDig1bTotal);
			this.Controls.Add(this.textDigital1b);
			this.Controls.Add(this.textDig2aTotal);
			this.Controls.Add(this.textDigital2a);
			this.Controls.Add(this.textAnalogue2);
			this.Controls.Add(this.textDig1aTotal);
			this.Controls.Add(this.textDigital1a);
			this.Controls.Add(this.textAnalogue1);
			this.Controls.Add(this.SiteName);
			this.Controls.Add(this.SerialNumber);
			this.Controls.Add(this.checkCurrentValues);
			this.Controls.Add(this.labelDig2aTotal);
			this.Controls.Add(this.labelDigital2a);
			this.Controls.Add(this.labelAnalogue2);
			this.Controls.Add(this.labelDig1aTotal);
			this.Controls.Add(this.labelDigital1a);
			this.Controls.Add(this.labelAnalogue1);
			this.Controls.Add(this.dtpEnd);
			this.Controls.Add(this.dtpStart);
			this.Controls.Add(this.radioReadBetween);
			this.Controls.Add(this.radioReadSince);
			this.Controls.Add(this.radioReadAll);
			this.Controls.Add(this.SiteNameLabel);
			this.Controls.Add(this.SerNoLabel);
			this.Controls.Add(this.buttonReadback);
			this.Controls.Add(this.buttonReadConfig);
			this.Controls.Add(this.lblAnd);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ReadbackForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ReadbackClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Connect and Disconnect
		/// <summary>
		/// A serial connection needs the user to plug in the cable first, so only that path asks;
		/// OK or a modem connection goes straight to ReadConfig.
		/// </summary>
		private void buttonReadConfig_Click(object sender, System.EventArgs e)
		{
			// Defaults to OK so a non-serial connection proceeds without a prompt.
			DialogResult dlgResult = DialogResult.OK;

			if (m_enCommsSettings == enCommsSettings.Serial) 
			{
				dlgResult = MessageBox.Show(this, 
					resourceManager.GetString("srPleaseconnectlogger"),resourceManager.GetString("srReadConfiguration"), MessageBoxButtons.OKCancel);
			}
			if (dlgResult == DialogResult.OK) 
			{
				// Hides any progress dialog afterwards and disconnects; no dialog is opened here,
				// and CloseProgressDialog copes with none.
				ReadConfig(true,true);
			}
		}

		/// <summary>
		/// reads the logger's configuration and if successful saves it
		/// </summary>
		private enComms ReadConfig(bool a_bolHideProgress, bool a_blnDisconnect)
		{
			// Returned unchanged if an exception is thrown before the logger answers.
			enComms enRetValue = enComms.enNoResponse;
			try
			{
				// The disconnect flag decides whether the link stays open for a following
				// readback; the second argument tells the logger whether an auto-dial is running.
				enRetValue = primeLog.ReadConfig(a_blnDisconnect, PWAutoDial.AutoDialInProgress);
				// Readback and current values pass false here, so their progress dialog stays open
				// across the configuration read.
				if(a_bolHideProgress) 
				{
					CloseProgressDialog();
				}
				// Only a successful read refreshes the fields and saves the configuration, locally
				// or remotely according to m_SaveRemote.
				if(enRetValue == enComms.enNoError)
				{
					PopulateFields();
					ProgramForm.SaveConfig(this, this.primeLog, resourceManager, m_objDataBase, false, m_SaveRemote);
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed; the caller only sees the returned status.
				CLPrimeLog.LogError(this, ex);
			}
			return enRetValue;
		}

		/// <summary>
		/// fills controls in form with data read from logger
		/// </summary>
		internal void PopulateFields()
		{
			primeLog.SerialNumber = primeLog.SerialNumber;

			uint serialNumber = primeLog.SerialNumber;
			// A zero serial number means no logger identity was read, so readback and its range
			// choices are disabled.
			if(serialNumber == 0)
			{
				SerialNumber.Text = "";
				buttonReadback.Enabled = false;
				this.radioReadAll.Enabled = false;
				this.radioReadSince.Enabled = false;
				this.radioReadBetween.Enabled = false;
			}
			else
			{
				SerialNumber.Text = serialNumber.ToString();
			}
			SiteName.Text = primeLog.SiteName; 
		}
		#endregion

		#region Readback Data
		/// <summary>
		/// checks that the serial number is still the same as the last one read 
		/// then proceeds with the readback
		/// </summary>
		private void buttonReadback_Click(object sender, System.EventArgs e)
		{
			// Marks this connection as a download.
			primeLog.DialType = enDialType.enDown;

			JulianConversion converter = new JulianConversion();

			// The same four reading types are used for every readback; see SetUpReadingsEnum.
			ReadingsTypeEnum[] ReadingsType = SetUpReadingsEnum();
			// Saved so every exit path, including the early return and the finally block, can
			// restore it.
			Cursor cursor = this.Cursor;  //save cursor shape

			enComms enRetValue = enComms.enNoError;

			try
			{
				// Unchecking runs checkCurrentValues_Click's else branch, which stops polling,
				// collapses the form and disconnects before the readback starts.
				if (this.checkCurrentValues.Checked == true) 
				{
					this.checkCurrentValues.Checked = false;
				}
				DialogResult dlgResult = DialogResult.OK;

				if (m_enCommsSettings == enCommsSettings.Serial) 
				{
					dlgResult = MessageBox.Show(this, 
						resourceManager.GetString("srPleaseconnectlogger"),resourceManager.GetString("srReadbackData"), MessageBoxButtons.OKCancel);
				}
				if (dlgResult == DialogResult.OK) 
				{
					// Opened before the configuration check so progress from ReadConfig is shown
					// too.
					ShowProgressDialog();
					this.Cursor = Cursors.WaitCursor;
					SetUpControls(false); //hide controls

					// check logger is already connected
					if (!this.primeLog.ConfigValid || (!primeLog.CheckSerialNumber(this.primeLog.SerialNumber))) 
					{
						// The configuration is re-read when the logger holds none or reports a
						// different serial number; false, false keeps the dialog and the
						// connection open. On failure the UI is restored and the method returns,
						// and the finally block still replaces the logger.
						enRetValue = ReadConfig(false,false); // read config, but no progress bar
						if (enRetValue != enComms.enNoError) 
						{
							SetUpControls(true); //show controls
							this.Cursor = cursor;	//restore cursor state
							this.CloseProgressDialog();
							return;
						}
					}
					// Cancel is only offered once the logger's identity is confirmed.
					if (this.m_ProgressFrm != null) 
					{
						this.m_ProgressFrm.AllowCancel = true;
					}
					// An empty site name defaults to the serial number, e.g. serial 12345 gives
					// site "12345".
					if (primeLog.SiteName == "") 
					{
						primeLog.SiteName = primeLog.SerialNumber.ToString();
					}

					SerialNumber.Text = primeLog.SerialNumber.ToString();
					// Removes exactly one trailing blank: "Site A  " becomes "Site A ".
					if (primeLog.SiteName.EndsWith(" "))	//remove trailing blank if defaulting to serial number
					{
						primeLog.SiteName = primeLog.SiteName.Remove(primeLog.SiteName.Length - 1, 1);
					}
					SiteName.Text = primeLog.SiteName;

					// Sets the logger's Start and End from the selected radio button and pickers.
					CheckRadioButtons();
				
					// The event log is requested if any logging function on an available channel
					// is in daily mode.
					bool blnEventLogRequired = false;
					foreach (Channel objChannel in primeLog.LoggChannel) 
					{
						if (objChannel.ChannelAvailable) 
						{
							foreach (LoggerData objData in objChannel.m_objLoggerData) 
							{
								if (objData.LoggingMode == enLogFuncMode.enDaily)
									blnEventLogRequired = true;
							}
						}
					}
						
					enComms enReadValue = this.primeLog.ReadBack(blnEventLogRequired, PWAutoDial.AutoDialInProgress, true);
					// After a failed security check, the configuration is re-read once and the
					// readback retried once. If that re-read fails, enReadValue stays
					// enSecurityCheckFailed and is reported as a failed readback.
					if (enReadValue == enComms.enSecurityCheckFailed)
					{
						if (ReadConfig(false,false) == enComms.enNoError) 
						{
							enReadValue = this.primeLog.ReadBack(blnEventLogRequired, PWAutoDial.AutoDialInProgress, true);
						}					
					}
					// Disconnects before the database work whatever the read result was.
					this.primeLog.Disconnect();

					//should always save event log data, regardless of any error during logged data read
					bool blnEventData = SaveEventData(primeLog.EventLog, primeLog, m_objThis, m_objHost, m_SaveRemote);

					// Logged data is saved only after a successful read; event data was already
					// saved above in every case.
					if (enReadValue == enComms.enNoError) 
					{
						string strLogMsg;
						bool blnLogged = SaveLoggedData(ReadingsType, primeLog, m_objThis,  m_objHost, m_SaveRemote);
						if (blnLogged)
							strLogMsg = resourceManager.GetString("srReadbackCompleted");
						else
							strLogMsg = resourceManager.GetString("srNodataread");

						string strEventMsg;
						if (blnEventData)
							strEventMsg = resourceManager.GetString("srReadbackCompleted");
						else
							strEventMsg = resourceManager.GetString("srNodataread");

						// One combined message reports each kind, e.g. logged saved and no events
						// gives "Logged Data : completed" over "Event Data : no data".
						if (blnLogged || blnEventData) 
						{
							MessageBox.Show(this, string.Format("{0} : {1} \r\n {2} : {3}", 
							resourceManager.GetString("srLoggedData"), strLogMsg, 
							resourceManager.GetString("srEventData"), strEventMsg),
							resourceManager.GetString("srReadbackData"));
						}
						else 
						{
							MessageBox.Show(this, resourceManager.GetString("srNodataread"), 
							resourceManager.GetString("srReadbackData"), MessageBoxButtons.OK); 
						}
					}
					else //readback failed
					{						
						// Any non-success status, including a cancelled or failed retry, gets the
						// same failure text with the cable hint.
						MessageBox.Show(this, 
							string.Format("{0}\r\n{1}", resourceManager.GetString("srFailedReadback"),resourceManager.GetString("srCable")),
							resourceManager.GetString("srReadbackData"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation); 
					}
					// An empty phone number is filled from the text box so the hand-over in the
					// finally block keeps it.
					if (primeLog.ThisPhoneNumber == "") 
					{
						primeLog.ThisPhoneNumber = this.txtPhoneNumber.Text;
					}
				}
			}
			catch (Exception ee) 
			{
				// Errors are logged rather than shown; the finally block still restores the form.
				CLPrimeLog.LogError(this, ee);
			}
			finally
			{
				//re-initialise logger object
				string phonenum = primeLog.ThisPhoneNumber;
				// The serial number, phone number and site name are captured before the logger is
				// replaced, so they survive into the fresh Logger. CreateLogger re-attaches the
				// data and progress handlers to it.
				uint serNum = primeLog.SerialNumber;
				string site = primeLog.SiteName;
				primeLog = CreateLogger(this.m_objSerialPortSettings, this.m_objModemPortSettings, this.m_enCommsSettings);
				primeLog.SerialNumber = serNum;
				primeLog.ThisPhoneNumber = phonenum;
				primeLog.SiteName = site;
				// Runs on every path, so the buttons and radio choices reappear even after an
				// exception.
				SetUpControls(true); //show controls
				this.Cursor = cursor;	//restore cursor state
				this.CloseProgressDialog();
			}
		}

		/// <summary>
		/// Called by the logger for each logging function it reads; the function goes straight into
		/// m_objDataBase.
		/// </summary>
		private void primeLog_DataRead(object sender, LoggingFunction e)
		{
			m_objDataBase.AddLoggingFunction(e, false);
		}
		#endregion

		#region Clicks
		/// <summary>
		/// Only the Between choice uses the pickers (see CheckRadioButtons), so All and Since
		/// disable them.
		/// </summary>
		private void radioReadAll_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpStart.Enabled = this.dtpEnd.Enabled = false;
		}

		private void radioReadSince_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpStart.Enabled = this.dtpEnd.Enabled = false;
		}

		private void radioReadBetween_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpStart.Enabled = this.dtpEnd.Enabled = true;
		}
		#endregion
		#region UpdateMethods

		/// <summary>
		/// Maps each progress event kind onto the dialog: message text, current count, maximum
		/// count or a single step. Updates are dropped while no dialog is open.
		/// </summary>
		public void HandleProgress(object sender, ProgressBarUpdateEventArgs e)
		{
			if (m_ProgressFrm == null) 
				return;
			switch (e.ProgressType)
			{
				case enProgressType.enMessage :
					m_ProgressFrm.Message = e.ProgressValue;
					break;
				case enProgressType.enSetProgress :
					m_ProgressFrm.NoOfItems = Convert.ToInt32(e.ProgressValue);
					break;
				case enProgressType.enSetMax :
					m_ProgressFrm.MaxItems = Convert.ToInt32(e.ProgressValue);
					break;
				case enProgressType.enIncProgress :
					m_ProgressFrm.Increment();
					break;
			}
			// Pumps the message queue so the dialog can repaint and a cancel click can reach
			// m_ProgressFrm_evtCancel between updates.
			Application.DoEvents();
		}

		#endregion
		#region progress
		/// <summary>
		/// Any earlier dialog is closed first so only one exists. AbortClicked is reset so an
		/// earlier cancel does not abort the new operation.
		/// </summary>
		private void ShowProgressDialog()
		{
			if (this.m_ProgressFrm != null) 
			{
				this.m_ProgressFrm.CloseEx();
			}
			m_ProgressFrm = new ProgressForm();

			this.m_ProgressFrm.SubTitleOnOff = false;
			this.m_ProgressFrm.Title = resourceManager.GetString("srReadback");
			this.m_ProgressFrm.Show(this); 
			// Cancelling the dialog sets AbortClicked on the current logger.
			m_ProgressFrm.evtCancel += new ProgressForm.Cancel(m_ProgressFrm_evtCancel);
			if (primeLog != null)
				primeLog.AbortClicked = false;
		}

		/// <summary>
		/// Always clears the field, which stops HandleProgress from touching a closed dialog.
		/// </summary>
		private void CloseProgressDialog()
		{
			if (this.m_ProgressFrm != null) 
			{
				this.m_ProgressFrm.CloseEx();
			}
			this.m_ProgressFrm = null;
		}

		private void progressControl1_AbortEventHandler(object sender, EventArgs e)
		{
			if (primeLog != null)
				primeLog.AbortClicked = true;
		}
		#endregion
		/// <summary>
		/// Sets the logger of the readback screen to the same as the program screen
		/// </summary>
		internal void SetLogger(ProgramForm a_objProgramForm)
		{
			// The program form's logger is adopted only if it has a non-zero serial number. The
			// same object is then shared by both forms, and it carries no handlers attached by
			// this form.
			if (a_objProgramForm.PrimeLog.SerialNumber != 0)
			{
				this.primeLog = a_objProgramForm.PrimeLog;
				this.PopulateFields();
			}
		}

		#region enable / disable the Readback menu in the main form
		/// <summary>
		/// Restores the main form's Program menu, and AutoCal for serial connections, then stops
		/// polling and disconnects with errors logged. A running current-values session is flagged
		/// to abort before the dialog is closed.
		/// </summary>
		private void ReadbackClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.SetClientSizeCore(this.ClientSize.Width,buttonReadback.Bottom);
			timer1.Enabled = false;
			CLPrimeLog.m_objProgram.Enabled = true;
			if (m_enCommsSettings == enCommsSettings.Serial) 
			{
				CLPrimeLog.m_objAutoCal.Enabled = true;
			}
			try 
			{
				this.primeLog.Disconnect();
			}
			catch (Exception ex) 
			{
				CLPrimeLog.LogError(this, ex);
			}
			if (m_blnCurrentValuesTest && primeLog != null)
				primeLog.AbortClicked = true;
			CloseProgressDialog();
		}
		#endregion

		#region Current Values
		/// <summary>
		/// Bound to CheckedChanged, so it also runs when code changes Checked. Setting it false
		/// inside the checked branch therefore re-enters the else branch, which stops the timer,
		/// collapses the form and disconnects.
		/// </summary>
		private void checkCurrentValues_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (checkCurrentValues.Checked)
				{
					m_blnCurrentValuesTest = true;
					// Expands the form to 10 pixels below the last digital total box so the values
					// panel shows.
					this.SetClientSizeCore(this.ClientSize.Width,textDig2bTotal.Bottom + 10);

					DialogResult dlgResult = DialogResult.OK;
					if (m_enCommsSettings == enCommsSettings.Serial) 
					{
						dlgResult = MessageBox.Show(this, 
							resourceManager.GetString("srPleaseconnectlogger"), resourceManager.GetString("srReadbackData"), MessageBoxButtons.OKCancel);
					}
					if (dlgResult == DialogResult.OK) 
					{
						ShowProgressDialog();
						buttonReadback.Visible = false;

						// read config
						if (this.ReadConfig(false, false) != enComms.enNoError)
						{
							// Unchecking here re-runs this handler's else branch, which also
							// disconnects; any error during this cleanup is ignored.
							try
							{
								CloseProgressDialog();
								checkCurrentValues.Checked = false;
								buttonReadback.Visible = true;
							}
							catch
							{
							}
							return;
						}

						SerialNumber.Text = primeLog.SerialNumber.ToString();
						SiteName.Text = primeLog.SiteName;

						// The first reading is taken at once; later ones come from timer1 every 5
						// seconds.
						UpdateValues();
						timer1.Enabled = true;
					}
					else
					{
						checkCurrentValues.Checked = false;
					}
				}
				else
				{
					timer1.Enabled = false;
					m_blnCurrentValuesTest = false;
					this.SetClientSizeCore(this.ClientSize.Width,buttonReadback.Bottom + 10);
					buttonReadback.Visible = true;
					CloseProgressDialog();
					primeLog.Disconnect();
				}
			}
			catch (Exception ex)
			{
				CLPrimeLog.LogError(this, ex);
			}
		}

		private void UpdateValues()
		{
			// The timer is stopped for the duration of the read, and Windows Forms timer ticks run
			// on the UI thread. The lock guards the logger while it reads.
			lock (primeLog)
			{
				enLoggerType a_enLoggerType;
				a_enLoggerType = primeLog.LoggerType;
                timer1.Enabled = buttonReadback.Visible = false;
				enComms enRetValue = primeLog.ReadCurrentValues();

				if (enRetValue == enComms.enNoError) 
				{
					try 
					{
						// Shows the rows that suit the logger type before filling them;
						// UpdateAnalogueChannel may then show the flow rows as well.
						ShowFields(a_enLoggerType);
						// Channel index 2 feeds the first analogue row and index 5 the second,
						// each with its own flow row. Indices 0 and 1 feed digital rows 1a and 1b,
						// and indices 3 and 4 feed rows 2a and 2b.
						UpdateAnalogueChannel(primeLog, primeLog.LoggChannel[2], this.textAnalogue1,
							this.labelAnalogue1Units, this.textAnalogue3, this.labelAnalogue3Units);
						UpdateAnalogueChannel(primeLog, primeLog.LoggChannel[5], this.textAnalogue2,
							this.labelAnalogue2Units, this.textAnalogue4, this.labelAnalogue4Units);
						UpdateDigitalChannel(primeLog.LoggChannel[0], this.textDigital1a,
							this.textDig1aTotal, this.labelDig1aUnits, this.labelDig1aTotalUnits);
						UpdateDigitalChannel(primeLog.LoggChannel[1], this.textDigital1b,
							this.textDig1bTotal, this.labelDig1bUnits, this.labelDig1bTotalUnits);
						UpdateDigitalChannel(primeLog.LoggChannel[3], this.textDigital2a,
							this.textDig2aTotal, this.labelDig2aUnits, this.labelDig2aTotalUnits);
						UpdateDigitalChannel(primeLog.LoggChannel[4], this.textDigital2b,
							this.textDig2bTotal, this.labelDig2bUnits, this.labelDig2bTotalUnits);
					}
					finally
					{
					}
				}
				// The timer is restarted only after a successful read, so a failed read stops
				// polling until the checkbox is toggled.
				if (enRetValue == enComms.enNoError)
				{
					this.timer1.Enabled = true; //need to re-enable timer so that next set of readings comes through
				}
			} 
		}

		/// <summary>
		/// Writes one analogue channel's current value and units. An unavailable channel leaves its
		/// boxes as they were, and the no-value sentinel shows the "no data" text.
		/// </summary>
		private void UpdateAnalogueChannel(DalleRex.PrimeLogControl.Logger primeLog, Channel objChannel, TextBox valueTextBox, 
			Label unitsLabel, TextBox flowTextBox, Label flowUnitsLabel)
		{
			if (objChannel.ChannelAvailable)
			{
				double dblValue = objChannel.CurrentValue;
				sAppGroup.enAppGroup enAppGrp = PLUtility.Instance.SensorIndexToAppGroup(objChannel.AnaSensor.SensorIndex);	

				if (dblValue != DalleRex.PrimeLogControl.Logger.FLOAT_NO_VALUE) 
				{
					switch (enAppGrp)
					{
						// A pressure sensor that is not used for depth shows the raw value
						// labelled in millimetres. A depth sensor converts from the measurement
						// type's base units to the first logging function's units.
						case sAppGroup.enAppGroup.enPressure :
							if (objChannel.AnaSensor.ApplicationInt != enAnaApp.enDepth)
							{
								unitsLabel.Text = resourceManager.GetString("srmm");
							}
							else
							{
								unitsLabel.Text = objChannel.m_objLoggerData[0].MeasurementUnits.ShortDescription;
								dblValue = DataUnitsType.ConvertUnits(dblValue, DataUnitsType.GetPrimeLogBaseUnits(objChannel.MeasType), objChannel.m_objLoggerData[0].MeasurementUnits);
							}
                            break;					
						case sAppGroup.enAppGroup.enFlow:
							// A flow-group sensor used as anything but flow shows the range/flow
							// rows: the primary box stays unconverted and is labelled in metres,
							// while the flow box shows the calibrated value.
							if (objChannel.AnaSensor.ApplicationInt != enAnaApp.enFlow) // other options go to a range/flow screen
							{
								this.ShowTransducerFields(primeLog.LoggerType, true);
								flowUnitsLabel.Text = objChannel.m_objLoggerData[0].MeasurementUnits.ShortDescription;
                                // The flow value is calibrated from the channel's average logging
                                // function and the logger's A/D count, then printed to two
                                // decimals.
                                flowTextBox.Text = primeLog.CalibrateValue(objChannel, objChannel.GetLoggingFuncCVR(Convert.ToInt32(enLogFuncType.enAverage)), Convert.ToUInt32(primeLog.AtoDCount)).ToString("F2");
								unitsLabel.Text = resourceManager.GetString("srmetres");
							}
							else //flow value only
							{
								this.ShowTransducerFields(primeLog.LoggerType, false);
								unitsLabel.Text = objChannel.m_objLoggerData[0].MeasurementUnits.ShortDescription;
								dblValue = DataUnitsType.ConvertUnits(dblValue, DataUnitsType.GetPrimeLogBaseUnits(objChannel.MeasType), objChannel.m_objLoggerData[0].MeasurementUnits);
							}
							break;
						default:
							// Other sensor groups convert from the measurement type's base units
							// to the first logging function's units.
							unitsLabel.Text = objChannel.m_objLoggerData[0].MeasurementUnits.ShortDescription;
							dblValue = DataUnitsType.ConvertUnits(dblValue, DataUnitsType.GetPrimeLogBaseUnits(objChannel.MeasType), objChannel.m_objLoggerData[0].MeasurementUnits);
							break;
					}
					// Two decimals, e.g. 12.3456 is shown as "12.35".
					valueTextBox.Text = dblValue.ToString("F2");
				}
				else
				{
					valueTextBox.Text = resourceManager.GetString("srNoData");
				}
			}
		}

		/// <summary>
		/// Fills one digital channel's value and total boxes according to its application. An
		/// unavailable channel clears both boxes but not the units labels, and an application not
		/// handled below leaves them untouched.
		/// </summary>
		private void UpdateDigitalChannel(Channel objChannel, TextBox valueTextBox, TextBox totalTextBox, 
			Label unitsLabel, Label totalUnits)
		{
			if (objChannel.ChannelAvailable)
			{
				double dblValue = objChannel.CurrentValue;

				switch (objChannel.DigSensor.ApplicationInt)
				{
					// A level reading is converted from millimetres into the first logging
					// function's units. The total is converted from litres into the units of the
					// logging function at index 3, and each shows "no data" on the sentinel.
					case CmdHostDigitalInfo.enDigApp.enLevel:
						if (dblValue != DalleRex.PrimeLogControl.Logger.FLOAT_NO_VALUE )
						{
							DataUnitsType objMeasurementUnit = objChannel.m_objLoggerData[0].MeasurementUnits;
							unitsLabel.Text = objMeasurementUnit.ShortDescription;
							dblValue = DataUnitsType.ConvertUnits(dblValue, DataUnitsEnum.enMillimeter, objMeasurementUnit);
							valueTextBox.Text = dblValue.ToString("F2");
						}
						else
						{
							valueTextBox.Text = resourceManager.GetString("srNoData");
						}
						dblValue = objChannel.CurrentTotal;
						if (dblValue != DalleRex.PrimeLogControl.Logger.FLOAT_NO_VALUE )
						{
							DataUnitsType objMeasurementUnit = objChannel.m_objLoggerData[3].MeasurementUnits;
							totalUnits.Text = objMeasurementUnit.ShortDescription;
							dblValue = DataUnitsType.ConvertUnits(dblValue, DataUnitsEnum.enLitre, objMeasurementUnit);
							totalTextBox.Text = dblValue.ToString("F2");
						}
						else
						{
							totalTextBox.Text = resourceManager.GetString("srNoData");
						}
						break;

					case CmdHostDigitalInfo.enDigApp.enRuntime:
						// The value holds a state code, compared as an integer against the
						// submerged state.
						if ((int) dblValue == (int) CmdHostDigitalInfo.enDigRuntimeState.enSubmerged)
						{
							valueTextBox.Text = resourceManager.GetString("srSubmerged");
						}
						else
						{
							valueTextBox.Text = resourceManager.GetString("srExposed");
						}
						totalTextBox.Text = "";
						break;

					// The input level is read against the pump's polarity. With ActiveHigh, High
					// shows On and anything else Off; without it, the two are swapped.
					case CmdHostDigitalInfo.enDigApp.enPumpStats:
						if ((int) dblValue == (int) CmdHostDigitalInfo.enDigInputState.enHigh)
						{
							if (((Pump)objChannel.DigSensor.Application).ActiveHigh)
								valueTextBox.Text = resourceManager.GetString("srOn");
							else
								valueTextBox.Text = resourceManager.GetString("srOff");
						}
						else
						{
							if (((Pump)objChannel.DigSensor.Application).ActiveHigh)
								valueTextBox.Text = resourceManager.GetString("srOff");
							else
								valueTextBox.Text = resourceManager.GetString("srOn");
						}
						totalTextBox.Text = "";
						break;

					default:
						break;
				}
			}
			else
			{
				valueTextBox.Text = totalTextBox.Text = "";
			}
		}

		/// <summary>
		/// Shows only the rows that exist on each logger type. D116D and D120D show digital rows 1a
		/// and 1b; D110P, D112PE and D115P show analogue 1 only; the D120A types show analogue 1
		/// plus digital 1a and 1b; the D130 types show every row. Other types leave visibility
		/// unchanged.
		/// </summary>
		private void ShowFields(DalleRex.PrimeLogControl.enLoggerType a_enLoggerType)
		{
			switch (a_enLoggerType)
			{
				case DalleRex.PrimeLogControl.enLoggerType.D116D:
				case DalleRex.PrimeLogControl.enLoggerType.D120D:
                    labelAnalogue1.Hide();
                    textAnalogue1.Hide();
                    labelAnalogue1Units.Hide();
					labelDigital1a.Show();
					textDigital1a.Show();
					this.labelDig1aUnits.Show();
					labelDig1aTotal.Show();
					textDig1aTotal.Show();
					this.labelDig1aTotalUnits.Show();
					labelDigital1b.Show();
					textDigital1b.Show();
					this.labelDig1bUnits.Show();
					labelDig1bTotal.Show();
					textDig1bTotal.Show();
					this.labelDig1bTotalUnits.Show();
					labelAnalogue2.Hide();
					textAnalogue2.Hide();
					this.labelAnalogue2Units.Hide();
					labelDigital2a.Hide();
					textDigital2a.Hide();
					this.labelDig2aUnits.Hide();
					labelDig2aTotal.Hide();
					textDig2aTotal.Hide();
					this.labelDig2aTotalUnits.Hide();
					labelDigital2b.Hide();
					textDigital2b.Hide();
					this.labelDig2bUnits.Hide();
					labelDig2bTotal.Hide();
					textDig2bTotal.Hide();
					this.labelDig2bTotalUnits.Hide();
					break;

				case DalleRex.PrimeLogControl.enLoggerType.D110P:
				case DalleRex.PrimeLogControl.enLoggerType.D112PE:
				case DalleRex.PrimeLogControl.enLoggerType.D115P:
                    labelAnalogue1.Show();
                    textAnalogue1.Show();
                    labelAnalogue1Units.Show();
					labelDigital1a.Hide();
					textDigital1a.Hide();
					this.labelDig1aUnits.Hide();
                    labelDig1aTotal.Hide();
					textDig1aTotal.Hide();
					this.labelDig1aTotalUnits.Hide();
					this.labelDig1bUnits.Hide();
					labelDigital1b.Hide();
					textDigital1b.Hide();
					this.labelDig1bUnits.Hide();
					labelDig1bTotal.Hide();
					textDig1bTotal.Hide();
					this.labelDig1bTotalUnits.Hide();
					labelAnalogue2.Hide();
					textAnalogue2.Hide();
					this.labelAnalogue2Units.Hide();
					labelDigital2a.Hide();
					textDigital2a.Hide();
					this.labelDig2aUnits.Hide();
					labelDig2aTotal.Hide();
					textDig2aTotal.Hide();
					this.labelDig2aTotalUnits.Hide();
					labelDigital2b.Hide();
					textDigital2b.Hide();
					this.labelDig2bUnits.Hide();
					labelDig2bTotal.Hide();
					textDig2bTotal.Hide();
					this.labelDig2bTotalUnits.Hide();
					break;
				
				case DalleRex.PrimeLogControl.enLoggerType.D120AL:
				case DalleRex.PrimeLogControl.enLoggerType.D120AM:
				case DalleRex.PrimeLogControl.enLoggerType.D120AH:
				case DalleRex.PrimeLogControl.enLoggerType.D120AU:
                    labelAnalogue1.Show();
                    textAnalogue1.Show();
                    labelAnalogue1Units.Show();
					labelDigital1a.Show();
					textDigital1a.Show();
					this.labelDig1aUnits.Show();
					labelDig1aTotal.Show();
					textDig1aTotal.Show();
					this.labelDig1aTotalUnits.Show();
					labelDigital1b.Show();
					textDigital1b.Show();
					this.labelDig1bUnits.Show();
					labelDig1bTotal.Show();
					textDig1bTotal.Show();
					this.labelDig1bTotalUnits.Show();
					labelAnalogue2.Hide();
					textAnalogue2.Hide();
					this.labelAnalogue2Units.Hide();
					labelDigital2a.Hide();
					textDigital2a.Hide();
					this.labelDig2aUnits.Hide();
					labelDig2aTotal.Hide();
					textDig2aTotal.Hide();
					this.labelDig2aTotalUnits.Hide();
					labelDigital2b.Hide();
					textDigital2b.Hide();
					this.labelDig2bUnits.Hide();
					labelDig2bTotal.Hide();
					textDig2bTotal.Hide();
					this.labelDig2bTotalUnits.Hide();
					break;

				case DalleRex.PrimeLogControl.enLoggerType.D130F:
				case DalleRex.PrimeLogControl.enLoggerType.D130W:
				case DalleRex.PrimeLogControl.enLoggerType.D130U:
                    labelAnalogue1.Show();
                    textAnalogue1.Show();
                    labelAnalogue1Units.Show();
					labelDigital1a.Show();
					textDigital1a.Show();
					this.labelDig1aUnits.Show();
					labelDig1aTotal.Show();
					textDig1aTotal.Show();
					this.labelDig1aTotalUnits.Show();
					labelDigital1b.Show();
					textDigital1b.Show();
					this.labelDig1bUnits.Show();
					labelDig1bTotal.Show();
					textDig1bTotal.Show();
					this.labelDig1bTotalUnits.Show();
					labelAnalogue2.Show();
					textAnalogue2.Show();
                    labelAnalogue2Units.Show();
					labelDigital2a.Show();
					textDigital2a.Show();
					this.labelDig2aUnits.Show();
					labelDig2aTotal.Show();
					textDig2aTotal.Show();
					this.labelDig2aTotalUnits.Show();
					labelDigital2b.Show();
					textDigital2b.Show();
					this.labelDig2bUnits.Show();
					labelDig2bTotal.Show();
					textDig2bTotal.Show();
					this.labelDig2bTotalUnits.Show();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// When showing, the single-analogue types get the first flow row only and the others get
		/// both; hiding always hides both rows.
		/// </summary>
		private void ShowTransducerFields(DalleRex.PrimeLogControl.enLoggerType a_enLoggerType,bool a_blnShow)
		{
			if (a_blnShow)
			{
				switch (a_enLoggerType)
				{
					case DalleRex.PrimeLogControl.enLoggerType.D110P:
					case DalleRex.PrimeLogControl.enLoggerType.D112PE:
					case DalleRex.PrimeLogControl.enLoggerType.D115P:
					case DalleRex.PrimeLogControl.enLoggerType.D116D:
					case DalleRex.PrimeLogControl.enLoggerType.D120D:
						this.lblFlow1.Show();
						this.lblFlow2.Hide();
						textAnalogue3.Show();
						textAnalogue4.Hide();
						this.labelAnalogue3Units.Show();
						this.labelAnalogue4Units.Hide();
						break;
					case DalleRex.PrimeLogControl.enLoggerType.D120AL:
					case DalleRex.PrimeLogControl.enLoggerType.D120AM:
					case DalleRex.PrimeLogControl.enLoggerType.D120AH:
					case DalleRex.PrimeLogControl.enLoggerType.D120AU:
					case DalleRex.PrimeLogControl.enLoggerType.D130F:
					case DalleRex.PrimeLogControl.enLoggerType.D130W:
					case DalleRex.PrimeLogControl.enLoggerType.D130U:
						this.lblFlow1.Show();
						this.lblFlow2.Show();
						textAnalogue3.Show();
						textAnalogue4.Show();
						this.labelAnalogue3Units.Show();
						this.labelAnalogue4Units.Show();
						break;
					default:
						break;
				}
			}
			else
			{
				this.lblFlow1.Hide();
				this.lblFlow2.Hide();
				textAnalogue3.Hide();
				textAnalogue4.Hide();
				this.labelAnalogue3Units.Hide();
				this.labelAnalogue4Units.Hide();
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Ticks after the checkbox is cleared do nothing.
			if (this.checkCurrentValues.Checked) 
			{
				this.UpdateValues();
			}
		}
		#endregion
		/// <summary>
		/// Only the serial port number is copied and the modem settings object is replaced. The
		/// current logger keeps its settings until CreateLogger next builds one, which happens
		/// after a readback.
		/// </summary>
		public void UpdateCommsSettings(Valmebex.SerialComms.SerialPortSettings a_objSerialPortSettings, Valmebex.ModemComms.ModemPortSettings a_objModemPortSettings)
		{
			m_objSerialPortSettings.Port = a_objSerialPortSettings.Port;
			m_objModemPortSettings = a_objModemPortSettings;
		}
		#region saving data
		/// <summary>
		/// sets the visibility of certain controls
		/// </summary>
		private void SetUpControls(bool a_blnValue)
		{
			checkCurrentValues.Visible		= a_blnValue;
			buttonReadback.Visible			= a_blnValue;
			radioReadAll.Enabled				= a_blnValue;
			radioReadSince.Enabled			= a_blnValue;
			radioReadBetween.Enabled		= a_blnValue;
		}

		/// <summary>
		/// creates an array list of new logging functions associated with the current logger and then saves it to the database
		/// </summary>
		public static bool SaveLoggedData(DalleRex.CommonData.ReadingsTypeEnum[] a_objReadingsType, DalleRex.PrimeLogControl.Logger logger, IPlugBI a_objIPlugBI, IHostBI a_objIHostBI, bool saveRemote)
		{
			try 
			{
				ArrayList arrData = logger.GetLogData(a_objReadingsType,resourceManager.GetString("srAnalogue"));
				foreach( LoggingFunction objData in arrData )
				{
					if(saveRemote)
						CLPrimeLog.RemoteDatabase.SaveLogData(logger.SiteName, objData);
					else
					{
						PlugCmd	objCmd = new PlugCmd(a_objIPlugBI, "", "saveloggeddata", objData);
						a_objIHostBI.Execute(objCmd);
					}
				}
				return arrData.Count > 0;
			}
			catch(	Exception ex)
			{
				CLPrimeLog.LogError(null, ex);
			}
			return false;
		}

		/// <summary>
		/// All gives Start = End = 0; Since gives Start = the logger's LastRead and End = 0;
		/// Between converts both pickers to Julian seconds.
		/// </summary>
		private void CheckRadioButtons()
		{
			JulianConversion	objJulianConversion = new JulianConversion();

			if (radioReadAll.Checked == true) 
			{
				primeLog.Start = primeLog.End = 0;
			}
			if (radioReadSince.Checked == true) 
			{
				primeLog.Start = primeLog.LastRead;
				primeLog.End = 0;
			}
			if (radioReadBetween.Checked == true) 
			{
				primeLog.Start = objJulianConversion.DateTimeToJulSecs(dtpStart.Value);
				primeLog.End = objJulianConversion.DateTimeToJulSecs(dtpEnd.Value);
			}
		}

		/// <summary>
		/// A new four-element array is built on each call, in the order level, flow, runtime,
		/// statistic.
		/// </summary>
		public static ReadingsTypeEnum[] SetUpReadingsEnum()
		{
			ReadingsTypeEnum[] ReadingsType = new ReadingsTypeEnum[] {ReadingsTypeEnum.enLevel,ReadingsTypeEnum.enFlow,
																		 ReadingsTypeEnum.enRuntime,ReadingsTypeEnum.enStatistic};
			return ReadingsType;
		}

		/// <summary>
		/// With remote saving, the result reflects only the last item, e.g. results true then false
		/// return false. Local saving returns true once any item is added, and an empty list
		/// returns false.
		/// </summary>
		public static bool SaveEventData(EventLog a_objEventLog, Logger a_objLogger, IPlugBI a_objIPlugBI, IHostBI a_objIHostBI, bool saveRemote)
		{
			try 
			{
				ArrayList arrData = DalleRex.PrimeLogUI.Config.PrimeLogEventConfig.GetEventData(a_objEventLog, a_objLogger);
				
				bool saved = false;
				// The database is fetched from the host even when saving remotely.
				DataBase db = (DataBase)a_objIPlugBI.Host.GetAppInfo().Database;
				if (arrData.Count > 0)
				{
					foreach( EventData objData in arrData )
					{
						if(saveRemote)
							saved = CLPrimeLog.RemoteDatabase.SaveEventData(a_objLogger.SiteName, objData);
						else
						{
							db.AddEventData(objData, false);
							saved = true;
						}
					}
				}
				return saved;
			}
			catch(	Exception ex)
			{
				CLPrimeLog.LogError(null, ex);
			}
			return false;
		}

		#endregion
		#region Class Settings
		/// <summary>
		/// sets all variables to the default values when a new logger object is created
		/// </summary>
		private void SetUpProgramStructure()
		{
			primeLog.SetLoggerType(DalleRex.PrimeLogControl.enLoggerType.D110P);
			primeLog.m_enUpdateClock = enSync.enOff;
			primeLog.m_bolAutoZero1 = false;
			primeLog.m_bolAutoZero2 = false;
			primeLog.m_intTimeBandSecs = 0;
		}
		#endregion
		#region Control Settings
		/// <summary>
		/// fill in datetimepickers
		/// </summary>
		private void PopulateControl()
		{
			// The end picker is set to now and the start picker to one day earlier, e.g. now at
			// 10:00 gives a start of 10:00 the previous day.
			this.radioReadAll.Checked = true;
			dtpEnd.Value = DateTime.Now;
			dtpStart.Value = dtpEnd.Value.AddDays(-1);
		}
		#endregion


		/// <summary>
		/// Removing a newly created delegate for the same method unsubscribes this handler, so a
		/// second cancel does nothing. If primeLog is null, the handler stays subscribed and
		/// nothing is flagged.
		/// </summary>
		private void m_ProgressFrm_evtCancel()
		{
			if (primeLog != null)
			{
				m_ProgressFrm.evtCancel -= new ProgressForm.Cancel(m_ProgressFrm_evtCancel);
				primeLog.AbortClicked = true;
			}
		}
		}
	}
