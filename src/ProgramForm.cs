/*
 * Edits one in-memory Logger configuration across two tabs, then programs it into the device,
 * reads it back from the device, or stores and loads it through the host's database. The
 * constructor gets the database from the host plug-in, builds the Logger with CreateLogger,
 * creates the controls and fills them with PopulateFields; from then on most control handlers
 * write straight into primeLog. The channel tab works as a cascade: the channel combo sets
 * m_intChannelIndex, which drives the sensor and application combos, which rebuild the
 * logging-function combo, which sets m_intLoggingFunctionIndex and rebuilds the event combo that
 * sets m_intEventIndex. Handlers further down read those three indexes, so they must be set in
 * that order. Each Logger the form creates is hooked to HandleProgress so the progress dialog gets
 * updates, and programming must pass ShowAuxPowerWarning and SanityCheckValues before
 * Logger.Program runs and the result is saved.
 */
#region Using directives
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;

using Valmebex.Utilities;

using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogUI.Config;
using DalleRex.PrimeLogApplications;
using Valmebex.SerialComms;

using Valmebex.ModemComms;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl.Sensors;
#endregion

namespace DalleRex.PrimeLogUI
{
	/// <summary>
	/// Summary description for ProgramForm
	/// </summary>
	public class ProgramForm : System.Windows.Forms.Form, PlugIn.IPlugInForm
	{
		/// <summary>
		/// Returns whatever primeLog holds now. Reading from the device, starting a new
		/// configuration and SetLogger all put a different Logger object in primeLog, so a caller
		/// that keeps the returned reference can end up holding one the form no longer edits.
		/// </summary>
		public Logger PrimeLog { get { return primeLog; } }

		#region IPlugInForm

		/// <summary>
		/// Host property changes are accepted and ignored; nothing on this form reacts to them.
		/// </summary>
		void DalleRex.PlugIn.IPlugInForm.ApplyProperties(object sender, DalleRex.PlugIn.PlugInPropertiesEventArgs e)
		{
		}
		/// <summary>
		/// The plug-in handed to the constructor, returned unchanged.
		/// </summary>
		DalleRex.PlugIn.IPlugBI DalleRex.PlugIn.IPlugInForm.SourcePlugIn { get { return m_objSourcePlugIn; } }
		/// <summary>
		/// Reports false to the host for this flag.
		/// </summary>
		bool DalleRex.PlugIn.IPlugInForm.CloseAfterCreate { get { return false; } }
		/// <summary>
		/// The form offers no status bar panels, toolbars or property pages; each of these three
		/// members returns null.
		/// </summary>
		DalleRex.PlugIn.PWStatusBarPanel[] DalleRex.PlugIn.IPlugInForm.StatusBarPanels { get { return null; } }
		DalleRex.PlugIn.PWToolBar[] DalleRex.PlugIn.IPlugInForm.ToolBars { get { return null; } }
		DalleRex.PlugIn.PWTabPage[] DalleRex.PlugIn.IPlugInForm.PropertyPages { get { return null; } }
		#endregion

		#region Constructors, Destructor

		/// <summary>
		/// Host references stored by Initialise. They stay null until Initialise runs, and
		/// buttonProgramNow_Click passes them to ReadbackForm.SaveEventData after a successful
		/// program.
		/// </summary>
		internal DalleRex.PlugIn.IPlugBI m_objThis;
		internal DalleRex.PlugIn.IHostBI m_objHost;
		
		/// <summary>
		/// Starts as a default Logger, but the constructor replaces it with CreateLogger's result
		/// before any control exists.
		/// </summary>
		internal Logger primeLog = new Logger();
		/// <summary>
		/// Fills combo boxes and list boxes from string arrays for the whole form, and is also
		/// handed to the flow meter panel.
		/// </summary>
		private FormUtilities m_objCSUtil = new FormUtilities();
		/// <summary>
		/// The serial settings are stored by the constructor. The modem settings are stored only by
		/// CreateLogger when modem comms are chosen, or by UpdateCommsSettings.
		/// </summary>
		private SerialPortSettings m_objSerialPortSettings;
		private ModemPortSettings m_objModemPortSettings;
		/// <summary>
		/// Index into primeLog.LoggChannel of the channel shown on the second tab. It is set from
		/// the channel name, not the combo position, because the combo lists only available
		/// channels.
		/// </summary>
		private int m_intChannelIndex;
		/// <summary>
		/// Channel type and application of the panel currently shown, kept so the application
		/// handler can hide that panel before it shows the next one; both are -1 until a panel has
		/// been shown.
		/// </summary>
		private int m_intApplicationIndex = -1;
		private int m_intApplicationChanType = -1;
		/// <summary>
		/// Index into the channel's m_objLoggerData array. Combo position 1 is mapped to
		/// enLogFuncType.Total before it is stored here.
		/// </summary>
		private int m_intLoggingFunctionIndex;
		/// <summary>
		/// Position selected in the event combo, used as the index into mEvent; -1 when the combo
		/// has no selection.
		/// </summary>
		private int m_intEventIndex;

		/// <summary>
		/// Auto-zero choice for each of the two analogue channels. It is copied into the logger
		/// just before Program and cleared by ResetVariables after a successful program.
		/// </summary>
		internal bool m_bolAutoZero1;
		internal bool m_bolAutoZero2;

		/// <summary>
		/// Supplies the localised "sr..." strings for messages, captions and combo entries.
		/// </summary>
		private System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("PrimeLogUI.Language", System.Reflection.Assembly.GetExecutingAssembly());
		/// <summary>
		/// Folder named Configs under the application's start-up folder.
		/// </summary>
		private string m_strConfigDirectory = string.Format("{0}\\{1}", System.Windows.Forms.Application.StartupPath, "Configs\\");
		/// <summary>
		/// Filled by the constructor from the database location and used as the starting folder of
		/// the site picker in buttonLoadConfig_Click.
		/// </summary>
		private string m_strDataBaseDirectory = "";

		private System.ComponentModel.Container components = null;
		internal System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelSeconds;
		internal System.Windows.Forms.TextBox textSeconds;
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.RadioButton radioMoreThan;
		internal System.Windows.Forms.RadioButton radioAlways;
		internal System.Windows.Forms.RadioButton radioNever;
		private System.Windows.Forms.Label labelNotes;
		internal System.Windows.Forms.TextBox textNotes;
		private System.Windows.Forms.Label labelPressureRating;
		private System.Windows.Forms.Label labelLoggerType;
		internal System.Windows.Forms.TextBox textSiteName;
		private System.Windows.Forms.Label labelSiteName;
		private System.Windows.Forms.Label labelSerNo;
		internal System.Windows.Forms.TextBox textSerNo;
		private System.Windows.Forms.TabPage tabPage2;
		internal System.Windows.Forms.ComboBox comboChannel;
		private System.Windows.Forms.GroupBox groupBox_LogFunc;
		private System.Windows.Forms.CheckBox checkBoxEvents;
		private System.Windows.Forms.Label labelVolThres;
		private System.Windows.Forms.Label labelUnits;
		private System.Windows.Forms.Label labelOutputsAvail;
		private System.Windows.Forms.TextBox textVolThres;
		private System.Windows.Forms.RadioButton radioNotSet;
		private System.Windows.Forms.ListBox listOutputsAvail;
		private System.Windows.Forms.TextBox textDuration;
		private System.Windows.Forms.Label labelDuration;
		private System.Windows.Forms.TextBox textReadings;
		private System.Windows.Forms.Label labelReadings;
		private System.Windows.Forms.Label labelDeadband;
		private System.Windows.Forms.Label labelLowThresh;
		private System.Windows.Forms.Label labelHighThresh;
		private System.Windows.Forms.Label labelDigOutActive;
		private System.Windows.Forms.Label labelEvent;
		private System.Windows.Forms.TextBox textDeadband;
		private System.Windows.Forms.TextBox textLowThresh;
		private System.Windows.Forms.TextBox textHighThresh;
		private System.Windows.Forms.RadioButton radioVolActive;
		private System.Windows.Forms.RadioButton radioInThresh;
		private System.Windows.Forms.RadioButton radioOutThresh;
		private System.Windows.Forms.RadioButton radioLssThresh;
		private System.Windows.Forms.RadioButton radioGrtThres;
		private System.Windows.Forms.ComboBox comboDigOutActive;
		private System.Windows.Forms.ComboBox comboEvent;
		private System.Windows.Forms.TextBox textMeasType;
		private System.Windows.Forms.Label labelMeasType;
		private System.Windows.Forms.ComboBox comboLoggingFunction;
		private System.Windows.Forms.Label labelLoggingFunction;
		private System.Windows.Forms.Label labelMode;
		private System.Windows.Forms.Label labelInterval;
		internal System.Windows.Forms.ComboBox comboInterval;
		internal System.Windows.Forms.ComboBox comboMode;
		internal System.Windows.Forms.ComboBox comboUnits;
		private System.Windows.Forms.Label labelPCalUnits;
		private System.Windows.Forms.CheckBox checkAutoZero;
		private System.Windows.Forms.Label labelGroundLevelUnits;
		private System.Windows.Forms.Label labelOffsetUnits;
		private System.Windows.Forms.Label labelChannel;
		internal System.Windows.Forms.TextBox textGroundLevel;
		internal System.Windows.Forms.Label labelGroundLevel;
		private System.Windows.Forms.TextBox textOffset;
		private System.Windows.Forms.Label labelOffset;
		internal System.Windows.Forms.TextBox textPCal;
		internal System.Windows.Forms.Label labelPCal;
		private System.Windows.Forms.Label labelSensorType;
		internal System.Windows.Forms.ComboBox comboSensorType;
		internal System.Windows.Forms.ComboBox comboApplication;
		private System.Windows.Forms.Button buttonProgramNow;
		private System.Windows.Forms.Button buttonReadConfig;
		private System.Windows.Forms.Button buttonSaveConfig;
		private System.Windows.Forms.ComboBox comboLoggerType;
		private System.Windows.Forms.ComboBox comboPressureRating;
		private System.Windows.Forms.Button buttonNewConfig;
		private System.Windows.Forms.Button buttonLoadConfig;
		private DateTimePicker dtpEndTime;
		private DateTimePicker dtpStartTime;
		private Label lblStart;
		private Label lblEnd;

		private PrimeLogApplications.VenturiChannel m_objVenturiChannel;
		private RectWeir m_objRectWeir;
		private PrimeLogApplications.RainGauge m_objRainGauge;
		private PrimeLogApplications.Pump m_objPump;
		private PrimeLogApplications.PolynomialFormula m_objPolynomialFormula;
		private PrimeLogApplications.LookupTable m_objLookupTable;
		private PrimeLogApplications.OverflowSensor m_objOverflowSensor;
		private ConstRectWeir m_objConstRectWeir;
		private PrimeLogApplications.FlowMeter m_objFlowMeter;
		private PrimeLogApplications.VNotchWeir m_objVNotchWeir;
		private Label lblPhoneNumber;
		private TextBox txtPhoneNumber;
		/// <summary>
		/// Starts as Serial, and CreateLogger overwrites it with the mode the caller asked for.
		/// </summary>
		private enCommsSettings m_enCommsSettings = enCommsSettings.Serial;
        /// <summary>
        /// The host's database, used to load and save configurations and to look up sites.
        /// </summary>
        private DataBase m_objDataBase;

        /// <summary>
        /// The plug-in that created the form, passed on to ReadSiteSelection when a site has to be
        /// picked before dialling.
        /// </summary>
        DalleRex.PlugIn.IPlugBI m_objSourcePlugIn;
		private GroupBox grpPhone;
		private TextBox txtPhone1;
		private TextBox txtPhone2;
		private TextBox txtPhone3;
		private TextBox txtPhone4;
		private CheckBox chkAlarm;
		private Label lblHiThresholdUnits;
		private Label lblLoThresholdUnits;
		private Label lblDeadbandUnits;
		private Label lblThresholdUnits;
		private Label lblInternalSensor;
       /// <summary>
       /// True when the current configuration came from the device or from a loaded configuration.
       /// When it is true the pressure rating and sensor combos are shown; when false, labels
       /// reading as an internal sensor are shown in their place.
       /// </summary>
       bool m_blnReadBackFromLogger = false;
        /// <summary>
        /// Last analogue offset in user units, either computed by GetAnalogueOffset or taken from a
        /// typed entry.
        /// </summary>
        double m_dblOffsetValue = 0;
		private Label lblSensorInternal;
		/// <summary>
		/// Exists only between ShowProgressDialog and CloseProgressDialog; while it is null
		/// HandleProgress drops every update.
		/// </summary>
		private ProgressForm m_ProgressFrm;
		/// <summary>
		/// Set when the phone number box's KeyDown has dealt with a copy or paste shortcut;
		/// keyFPValidate then swallows the next key press and clears the flag.
		/// </summary>
		bool controlEntered = false;

		/// <summary>
		/// The order below matters: the database location must be known before the controls are
		/// filled, CreateLogger must run before PopulateFields reads primeLog, and the panel events
		/// can only be hooked after InitializeComponent has created the panels; hooking them
		/// earlier would throw NullReferenceException.
		/// </summary>
		public ProgramForm(PlugIn.IPlugBI objSourcePlugIn, ref SerialPortSettings a_objSerialPortSettings, ref ModemPortSettings a_objModemPortSettings, enCommsSettings a_enCommsSettings)
		{
			// Makes resource lookups follow the user's regional culture rather than the installed
			// UI language.
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
            m_objSourcePlugIn = objSourcePlugIn;


			PlugIn.HostAppInfo hi = m_objSourcePlugIn.Host.GetAppInfo();
			// The host's database must be a DataBase. If it is not, the as cast yields null and
			// the next line throws.
			m_objDataBase = hi.Database as DataBase;
            m_strDataBaseDirectory = m_objDataBase.DataBaseLocation;

			m_objSerialPortSettings = a_objSerialPortSettings;

			// Besides building the Logger, CreateLogger stores the comms mode in
			// m_enCommsSettings, which the check below reads.
			primeLog = CreateLogger(a_objModemPortSettings, a_enCommsSettings);
			InitializeComponent();

            m_blnReadBackFromLogger = false;
            PopulateFields(m_blnReadBackFromLogger);
			
			// Modem comms force the custom modem type. This runs after PopulateFields, which had
			// set the type from the logger model, so for modem comms it replaces that value.
			if (m_enCommsSettings == enCommsSettings.Modem)
				primeLog.ModemType = enModemType.Custom;

			// hook up the event handler callbacks
			m_objFlowMeter.MeterChangeEventHandler += new MeterChangeEventHandler(flowMeter1_Changed);
			m_objFlowMeter.LowFlowEventHandler		+= new LowFlowEventHandler		(m_objFlowMeter_LowFlowEventHandler);
			m_objLookupTable.FlowUnitsChangeEventHandler += new FlowUnitsChangeEventHandler(m_objLookupTable_FlowUnitsChangeEventHandler);
			m_objRectWeir.Validating			+= new CancelEventHandler(objRectWeir_Changed);
			m_objConstRectWeir.Validating		+= new CancelEventHandler(objConstRectWeir_Changed);
			m_objVNotchWeir.Validating			+= new CancelEventHandler(objVNotchWeir_Changed);
			m_objVenturiChannel.Validating		+= new CancelEventHandler(objVenturiChannel_Changed);
			m_objPolynomialFormula.Validating	+= new CancelEventHandler(objPolynomialFormula_Changed);
			m_objLookupTable.Validating			+= new CancelEventHandler(objLookupTable_Changed);
		}
		/// <summary>
		/// Builds a blank Logger for the chosen transport. The constructor uses it, and so does a
		/// failed read, to get back to an empty configuration.
		/// </summary>
		private Logger CreateLogger(ModemPortSettings a_objModemPortSettings, enCommsSettings a_enCommsSettings)
		{
			Logger logger = null;

			// The assignment inside the condition also records the comms mode for the rest of the
			// form, so it has to stay even if the test is rewritten.
			if ((m_enCommsSettings = a_enCommsSettings) == enCommsSettings.Serial)
				logger = new Logger(m_objSerialPortSettings);
			else
			{
				// The modem settings are kept only on this branch, so after a serial start
				// m_objModemPortSettings stays unset until UpdateCommsSettings supplies it.
				m_objModemPortSettings = a_objModemPortSettings;
				logger = new Logger(m_objModemPortSettings);
			}
			// Every new configuration starts from the LoggerZero model; the logger type combo can
			// change it afterwards.
			logger.SetLoggerType(enLoggerType.LoggerZero);
			// Without this subscription the progress dialog gets no updates. Every Logger the form
			// creates elsewhere repeats it.
			logger.ProgressBarUpdate += new Logger.ProgressBarUpdateEventHandler(HandleProgress);
			
			return logger;
		}

  		#endregion

		#region Dispose

		/// <summary>
		/// Releases the designer's component container. Controls added to the form's Controls
		/// collection are disposed by the base class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.lblInternalSensor = new System.Windows.Forms.Label();
			this.grpPhone = new System.Windows.Forms.GroupBox();
			this.txtPhone4 = new System.Windows.Forms.TextBox();
			this.txtPhone3 = new System.Windows.Forms.TextBox();
			this.txtPhone2 = new System.Windows.Forms.TextBox();
			this.txtPhone1 = new System.Windows.Forms.TextBox();
			this.txtPhoneNumber = new System.Windows.Forms.TextBox();
			this.lblPhoneNumber = new System.Windows.Forms.Label();
			this.comboPressureRating = new System.Windows.Forms.ComboBox();
			this.comboLoggerType = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelSeconds = new System.Windows.Forms.Label();
			this.textSeconds = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radioMoreThan = new System.Windows.Forms.RadioButton();
			this.radioAlways = new System.Windows.Forms.RadioButton();
			this.radioNever = new System.Windows.Forms.RadioButton();
			this.labelNotes = new System.Windows.Forms.Label();
			this.textNotes = new System.Windows.Forms.TextBox();
			this.labelPressureRating = new System.Windows.Forms.Label();
			this.labelLoggerType = new System.Windows.Forms.Label();
			this.textSiteName = new System.Windows.Forms.TextBox();
			this.labelSiteName = new System.Windows.Forms.Label();
			this.labelSerNo = new System.Windows.Forms.Label();
			this.textSerNo = new System.Windows.Forms.TextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.lblSensorInternal = new System.Windows.Forms.Label();
			this.comboChannel = new System.Windows.Forms.ComboBox();
			this.groupBox_LogFunc = new System.Windows.Forms.GroupBox();
			this.labelDeadband = new System.Windows.Forms.Label();
			this.comboEvent = new System.Windows.Forms.ComboBox();
			this.lblThresholdUnits = new System.Windows.Forms.Label();
			this.lblDeadbandUnits = new System.Windows.Forms.Label();
			this.lblLoThresholdUnits = new System.Windows.Forms.Label();
			this.lblHiThresholdUnits = new System.Windows.Forms.Label();
			this.chkAlarm = new System.Windows.Forms.CheckBox();
			this.lblEnd = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
			this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
			this.checkBoxEvents = new System.Windows.Forms.CheckBox();
			this.labelVolThres = new System.Windows.Forms.Label();
			this.labelUnits = new System.Windows.Forms.Label();
			this.labelOutputsAvail = new System.Windows.Forms.Label();
			this.textVolThres = new System.Windows.Forms.TextBox();
			this.radioNotSet = new System.Windows.Forms.RadioButton();
			this.listOutputsAvail = new System.Windows.Forms.ListBox();
			this.textDuration = new System.Windows.Forms.TextBox();
			this.labelDuration = new System.Windows.Forms.Label();
			this.textReadings = new System.Windows.Forms.TextBox();
			this.labelReadings = new System.Windows.Forms.Label();
			this.labelLowThresh = new System.Windows.Forms.Label();
			this.labelHighThresh = new System.Windows.Forms.Label();
			this.labelDigOutActive = new System.Windows.Forms.Label();
			this.labelEvent = new System.Windows.Forms.Label();
			this.textDeadband = new System.Windows.Forms.TextBox();
			this.textLowThresh = new System.Windows.Forms.TextBox();
			this.textHighThresh = new System.Windows.Forms.TextBox();
			this.radioVolActive = new System.Windows.Forms.RadioButton();
			this.radioInThresh = new System.Windows.Forms.RadioButton();
			this.radioOutThresh = new System.Windows.Forms.RadioButton();
			this.radioLssThresh = new System.Windows.Forms.RadioButton();
			this.radioGrtThres = new System.Windows.Forms.RadioButton();
			this.comboDigOutActive = new System.Windows.Forms.ComboBox();
			this.textMeasType = new System.Windows.Forms.TextBox();
			this.labelMeasType = new System.Windows.Forms.Label();
			this.comboLoggingFunction = new System.Windows.Forms.ComboBox();
			this.labelLoggingFunction = new System.Windows.Forms.Label();
			this.labelMode = new System.Windows.Forms.Label();
			this.labelInterval = new System.Windows.Forms.Label();
			this.comboInterval = new System.Windows.Forms.ComboBox();
			this.comboMode = new System.Windows.Forms.ComboBox();
			this.comboUnits = new System.Windows.Forms.ComboBox();
			this.labelPCalUnits = new System.Windows.Forms.Label();
			this.checkAutoZero = new System.Windows.Forms.CheckBox();
			this.labelGroundLevelUnits = new System.Windows.Forms.Label();
			this.labelOffsetUnits = new System.Windows.Forms.Label();
			this.labelChannel = new System.Windows.Forms.Label();
			this.textGroundLevel = new System.Windows.Forms.TextBox();
			this.textOffset = new System.Windows.Forms.TextBox();
			this.labelOffset = new System.Windows.Forms.Label();
			this.textPCal = new System.Windows.Forms.TextBox();
			this.labelPCal = new System.Windows.Forms.Label();
			this.labelSensorType = new System.Windows.Forms.Label();
			this.comboSensorType = new System.Windows.Forms.ComboBox();
			this.labelGroundLevel = new System.Windows.Forms.Label();
			this.comboApplication = new System.Windows.Forms.ComboBox();
			this.buttonProgramNow = new System.Windows.Forms.Button();
			this.buttonReadConfig = new System.Windows.Forms.Button();
			this.buttonSaveConfig = new System.Windows.Forms.Button();
			this.buttonLoadConfig = new System.Windows.Forms.Button();
			this.buttonNewConfig = new System.Windows.Forms.Button();
			this.m_objOverflowSensor = new DalleRex.PrimeLogApplications.OverflowSensor();
			this.m_objFlowMeter = new DalleRex.PrimeLogApplications.FlowMeter();
			this.m_objPump = new DalleRex.PrimeLogApplications.Pump();
			this.m_objRainGauge = new DalleRex.PrimeLogApplications.RainGauge();
			this.m_objConstRectWeir = new DalleRex.PrimeLogApplications.ConstRectWeir();
			this.m_objLookupTable = new DalleRex.PrimeLogApplications.LookupTable();
			this.m_objPolynomialFormula = new DalleRex.PrimeLogApplications.PolynomialFormula();
			this.m_objRectWeir = new DalleRex.PrimeLogApplications.RectWeir();
			this.m_objVenturiChannel = new DalleRex.PrimeLogApplications.VenturiChannel();
			this.m_objVNotchWeir = new DalleRex.PrimeLogApplications.VNotchWeir();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.grpPhone.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox_LogFunc.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.lblInternalSensor);
			this.tabPage1.Controls.Add(this.grpPhone);
			this.tabPage1.Controls.Add(this.txtPhoneNumber);
			this.tabPage1.Controls.Add(this.lblPhoneNumber);
			this.tabPage1.Controls.Add(this.comboPressureRating);
			this.tabPage1.Controls.Add(this.comboLoggerType);
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Controls.Add(this.labelNotes);
			this.tabPage1.Controls.Add(this.textNotes);
			this.tabPage1.Controls.Add(this.labelPressureRating);
			this.tabPage1.Controls.Add(this.labelLoggerType);
			this.tabPage1.Controls.Add(this.textSiteName);
			this.tabPage1.Controls.Add(this.labelSiteName);
			this.tabPage1.Controls.Add(this.labelSerNo);
			this.tabPage1.Controls.Add(this.textSerNo);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			// 
			// lblInternalSensor
			// 
			resources.ApplyResources(this.lblInternalSensor, "lblInternalSensor");
			this.lblInternalSensor.Name = "lblInternalSensor";
			// 
			// grpPhone
			// 
			this.grpPhone.Controls.Add(this.txtPhone4);
			this.grpPhone.Controls.Add(this.txtPhone3);
			this.grpPhone.Controls.Add(this.txtPhone2);
			this.grpPhone.Controls.Add(this.txtPhone1);
			resources.ApplyResources(this.grpPhone, "grpPhone");
			this.grpPhone.Name = "grpPhone";
			this.grpPhone.TabStop = false;
			// 
			// txtPhone4
			// 
			resources.ApplyResources(this.txtPhone4, "txtPhone4");
			this.txtPhone4.Name = "txtPhone4";
			this.txtPhone4.TextChanged += new System.EventHandler(this.txtPhone4_TextChanged);
			// 
			// txtPhone3
			// 
			resources.ApplyResources(this.txtPhone3, "txtPhone3");
			this.txtPhone3.Name = "txtPhone3";
			this.txtPhone3.TextChanged += new System.EventHandler(this.txtPhone3_TextChanged);
			// 
			// txtPhone2
			// 
			resources.ApplyResources(this.txtPhone2, "txtPhone2");
			this.txtPhone2.Name = "txtPhone2";
			this.txtPhone2.TextChanged += new System.EventHandler(this.txtPhone2_TextChanged);
			// 
			// txtPhone1
			// 
			resources.ApplyResources(this.txtPhone1, "txtPhone1");
			this.txtPhone1.Name = "txtPhone1";
			this.txtPhone1.TextChanged += new System.EventHandler(this.txtPhone1_TextChanged);
			// 
			// txtPhoneNumber
			// 
			resources.ApplyResources(this.txtPhoneNumber, "txtPhoneNumber");
			this.txtPhoneNumber.Name = "txtPhoneNumber";
			this.txtPhoneNumber.TextChanged += new System.EventHandler(this.txtPhoneNumber_TextChanged);
			this.txtPhoneNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPhoneNumber_KeyDown);
			this.txtPhoneNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			// 
			// lblPhoneNumber
			// 
			resources.ApplyResources(this.lblPhoneNumber, "lblPhoneNumber");
			this.lblPhoneNumber.Name = "lblPhoneNumber";
			// 
			// comboPressureRating
			// 
			this.comboPressureRating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboPressureRating, "comboPressureRating");
			this.comboPressureRating.Name = "comboPressureRating";
			this.comboPressureRating.SelectedIndexChanged += new System.EventHandler(this.comboPressureRating_SelectedIndexChanged);
			// 
			// comboLoggerType
			// 
			this.comboLoggerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboLoggerType, "comboLoggerType");
			this.comboLoggerType.Name = "comboLoggerType";
			this.comboLoggerType.SelectedIndexChanged += new System.EventHandler(this.comboLoggerType_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.labelSeconds);
			this.groupBox1.Controls.Add(this.textSeconds);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.radioMoreThan);
			this.groupBox1.Controls.Add(this.radioAlways);
			this.groupBox1.Controls.Add(this.radioNever);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// labelSeconds
			// 
			resources.ApplyResources(this.labelSeconds, "labelSeconds");
			this.labelSeconds.Name = "labelSeconds";
			// 
			// textSeconds
			// 
			resources.ApplyResources(this.textSeconds, "textSeconds");
			this.textSeconds.Name = "textSeconds";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// radioMoreThan
			// 
			resources.ApplyResources(this.radioMoreThan, "radioMoreThan");
			this.radioMoreThan.Name = "radioMoreThan";
			this.radioMoreThan.CheckedChanged += new System.EventHandler(this.radioMoreThan_CheckedChanged);
			// 
			// radioAlways
			// 
			resources.ApplyResources(this.radioAlways, "radioAlways");
			this.radioAlways.Name = "radioAlways";
			this.radioAlways.CheckedChanged += new System.EventHandler(this.radioAlways_CheckedChanged);
			// 
			// radioNever
			// 
			resources.ApplyResources(this.radioNever, "radioNever");
			this.radioNever.Name = "radioNever";
			this.radioNever.CheckedChanged += new System.EventHandler(this.radioNever_CheckedChanged);
			// 
			// labelNotes
			// 
			resources.ApplyResources(this.labelNotes, "labelNotes");
			this.labelNotes.Name = "labelNotes";
			// 
			// textNotes
			// 
			resources.ApplyResources(this.textNotes, "textNotes");
			this.textNotes.Name = "textNotes";
			this.textNotes.TextChanged += new System.EventHandler(this.textNotes_TextChanged);
			// 
			// labelPressureRating
			// 
			resources.ApplyResources(this.labelPressureRating, "labelPressureRating");
			this.labelPressureRating.Name = "labelPressureRating";
			// 
			// labelLoggerType
			// 
			resources.ApplyResources(this.labelLoggerType, "labelLoggerType");
			this.labelLoggerType.Name = "labelLoggerType";
			// 
			// textSiteName
			// 
			resources.ApplyResources(this.textSiteName, "textSiteName");
			this.textSiteName.Name = "textSiteName";
			this.textSiteName.TextChanged += new System.EventHandler(this.textSiteName_TextChanged);
			// 
			// labelSiteName
			// 
			resources.ApplyResources(this.labelSiteName, "labelSiteName");
			this.labelSiteName.Name = "labelSiteName";
			// 
			// labelSerNo
			// 
			resources.ApplyResources(this.labelSerNo, "labelSerNo");
			this.labelSerNo.Name = "labelSerNo";
			// 
			// textSerNo
			// 
			resources.ApplyResources(this.textSerNo, "textSerNo");
			this.textSerNo.Name = "textSerNo";
			this.textSerNo.ReadOnly = true;

			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(m_objOverflowSensor);
			this.tabPage2.Controls.Add(m_objFlowMeter);
			this.tabPage2.Controls.Add(m_objPump);
			this.tabPage2.Controls.Add(m_objRainGauge);
			this.tabPage2.Controls.Add(this.lblSensorInternal);
			this.tabPage2.Controls.Add(this.comboChannel);
			this.tabPage2.Controls.Add(this.groupBox_LogFunc);
			this.tabPage2.Controls.Add(this.labelPCalUnits);
			this.tabPage2.Controls.Add(this.checkAutoZero);
			this.tabPage2.Controls.Add(this.labelGroundLevelUnits);
			this.tabPage2.Controls.Add(this.labelOffsetUnits);
			this.tabPage2.Controls.Add(this.labelChannel);
			this.tabPage2.Controls.Add(this.textGroundLevel);
			this.tabPage2.Controls.Add(this.textOffset);
			this.tabPage2.Controls.Add(this.labelOffset);
			this.tabPage2.Controls.Add(this.textPCal);
			this.tabPage2.Controls.Add(this.labelPCal);
			this.tabPage2.Controls.Add(this.labelSensorType);
			this.tabPage2.Controls.Add(this.comboSensorType);
			this.tabPage2.Controls.Add(this.labelGroundLevel);
			this.tabPage2.Controls.Add(this.comboApplication);
			this.tabPage2.Controls.Add(m_objConstRectWeir);
			this.tabPage2.Controls.Add(m_objLookupTable);
			this.tabPage2.Controls.Add(m_objPolynomialFormula);
			this.tabPage2.Controls.Add(m_objRectWeir);
			this.tabPage2.Controls.Add(m_objVenturiChannel);
			this.tabPage2.Controls.Add(m_objVNotchWeir);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			// 
			// lblSensorInternal
			// 
			resources.ApplyResources(this.lblSensorInternal, "lblSensorInternal");
			this.lblSensorInternal.Name = "lblSensorInternal";
			// 
			// comboChannel
			// 
			this.comboChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboChannel, "comboChannel");
			this.comboChannel.Name = "comboChannel";
			this.comboChannel.SelectedIndexChanged += new System.EventHandler(this.comboChannel_SelectedIndexChanged);
			// 
			// groupBox_LogFunc
			// 
			resources.ApplyResources(this.groupBox_LogFunc, "groupBox_LogFunc");
			this.groupBox_LogFunc.Controls.Add(this.labelDeadband);
			this.groupBox_LogFunc.Controls.Add(this.comboEvent);
			this.groupBox_LogFunc.Controls.Add(this.lblThresholdUnits);
			this.groupBox_LogFunc.Controls.Add(this.lblDeadbandUnits);
			this.groupBox_LogFunc.Controls.Add(this.lblLoThresholdUnits);
			this.groupBox_LogFunc.Controls.Add(this.lblHiThresholdUnits);
			this.groupBox_LogFunc.Controls.Add(this.chkAlarm);
			this.groupBox_LogFunc.Controls.Add(this.lblEnd);
			this.groupBox_LogFunc.Controls.Add(this.lblStart);
			this.groupBox_LogFunc.Controls.Add(this.dtpEndTime);
			this.groupBox_LogFunc.Controls.Add(this.dtpStartTime);
			this.groupBox_LogFunc.Controls.Add(this.checkBoxEvents);
			this.groupBox_LogFunc.Controls.Add(this.labelVolThres);
			this.groupBox_LogFunc.Controls.Add(this.labelUnits);
			this.groupBox_LogFunc.Controls.Add(this.labelOutputsAvail);
			this.groupBox_LogFunc.Controls.Add(this.textVolThres);
			this.groupBox_LogFunc.Controls.Add(this.radioNotSet);
			this.groupBox_LogFunc.Controls.Add(this.listOutputsAvail);
			this.groupBox_LogFunc.Controls.Add(this.textDuration);
			this.groupBox_LogFunc.Controls.Add(this.labelDuration);
			this.groupBox_LogFunc.Controls.Add(this.textReadings);
			this.groupBox_LogFunc.Controls.Add(this.labelReadings);
			this.groupBox_LogFunc.Controls.Add(this.labelLowThresh);
			this.groupBox_LogFunc.Controls.Add(this.labelHighThresh);
			this.groupBox_LogFunc.Controls.Add(this.labelDigOutActive);
			this.groupBox_LogFunc.Controls.Add(this.labelEvent);
			this.groupBox_LogFunc.Controls.Add(this.textDeadband);
			this.groupBox_LogFunc.Controls.Add(this.textLowThresh);
			this.groupBox_LogFunc.Controls.Add(this.textHighThresh);
			this.groupBox_LogFunc.Controls.Add(this.radioVolActive);
			this.groupBox_LogFunc.Controls.Add(this.radioInThresh);
			this.groupBox_LogFunc.Controls.Add(this.radioOutThresh);
			this.groupBox_LogFunc.Controls.Add(this.radioLssThresh);
			this.groupBox_LogFunc.Controls.Add(this.radioGrtThres);
			this.groupBox_LogFunc.Controls.Add(this.comboDigOutActive);
			this.groupBox_LogFunc.Controls.Add(this.textMeasType);
			this.groupBox_LogFunc.Controls.Add(this.labelMeasType);
			this.groupBox_LogFunc.Controls.Add(this.comboLoggingFunction);
			this.groupBox_LogFunc.Controls.Add(this.labelLoggingFunction);
			this.groupBox_LogFunc.Controls.Add(this.labelMode);
			this.groupBox_LogFunc.Controls.Add(this.labelInterval);
			this.groupBox_LogFunc.Controls.Add(this.comboInterval);
			this.groupBox_LogFunc.Controls.Add(this.comboMode);
			this.groupBox_LogFunc.Controls.Add(this.comboUnits);
			this.groupBox_LogFunc.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox_LogFunc.Name = "groupBox_LogFunc";
			this.groupBox_LogFunc.TabStop = false;
			// 
			// labelDeadband
			// 
			resources.ApplyResources(this.labelDeadband, "labelDeadband");
			this.labelDeadband.Name = "labelDeadband";
			// 
			// comboEvent
			// 
			this.comboEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboEvent, "comboEvent");
			this.comboEvent.Name = "comboEvent";
			this.comboEvent.Sorted = true;
			this.comboEvent.SelectedIndexChanged += new System.EventHandler(this.comboEvent_SelectedIndexChanged);
			// 
			// lblThresholdUnits
			// 
			resources.ApplyResources(this.lblThresholdUnits, "lblThresholdUnits");
			this.lblThresholdUnits.Name = "lblThresholdUnits";
			// 
			// lblDeadbandUnits
			// 
			resources.ApplyResources(this.lblDeadbandUnits, "lblDeadbandUnits");
			this.lblDeadbandUnits.Name = "lblDeadbandUnits";
			// 
			// lblLoThresholdUnits
			// 
			resources.ApplyResources(this.lblLoThresholdUnits, "lblLoThresholdUnits");
			this.lblLoThresholdUnits.Name = "lblLoThresholdUnits";
			// 
			// lblHiThresholdUnits
			// 
			resources.ApplyResources(this.lblHiThresholdUnits, "lblHiThresholdUnits");
			this.lblHiThresholdUnits.Name = "lblHiThresholdUnits";
			// 
			// chkAlarm
			// 
			resources.ApplyResources(this.chkAlarm, "chkAlarm");
			this.chkAlarm.Name = "chkAlarm";
			this.chkAlarm.CheckedChanged += new System.EventHandler(this.chkAlarm_CheckedChanged);
			// 
			// lblEnd
			// 
			this.lblEnd.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.lblEnd, "lblEnd");
			this.lblEnd.Name = "lblEnd";
			// 
			// lblStart
			// 
			this.lblStart.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.lblStart, "lblStart");
			this.lblStart.Name = "lblStart";
			// 
			// dtpEndTime
			// 
			resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
			this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEndTime.Name = "dtpEndTime";
			this.dtpEndTime.ValueChanged += new System.EventHandler(this.dtpStartEnd_ValueChanged);
			// 
			// dtpStartTime
			// 
			resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
			this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStartTime.Name = "dtpStartTime";
			this.dtpStartTime.ValueChanged += new System.EventHandler(this.dtpStartEnd_ValueChanged);
			// 
			// checkBoxEvents
			// 
			resources.ApplyResources(this.checkBoxEvents, "checkBoxEvents");
			this.checkBoxEvents.Name = "checkBoxEvents";
			this.checkBoxEvents.CheckedChanged += new System.EventHandler(this.checkBoxEvents_CheckedChanged);
			// 
			// labelVolThres
			// 
			resources.ApplyResources(this.labelVolThres, "labelVolThres");
			this.labelVolThres.Name = "labelVolThres";
			// 
			// labelUnits
			// 
			this.labelUnits.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.labelUnits, "labelUnits");
			this.labelUnits.Name = "labelUnits";
			// 
			// labelOutputsAvail
			// 
			resources.ApplyResources(this.labelOutputsAvail, "labelOutputsAvail");
			this.labelOutputsAvail.Name = "labelOutputsAvail";
			// 
			// textVolThres
			// 
			resources.ApplyResources(this.textVolThres, "textVolThres");
			this.textVolThres.Name = "textVolThres";
			this.textVolThres.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			this.textVolThres.Validating += new System.ComponentModel.CancelEventHandler(this.textVolThres_TextChanged);
			// 
			// radioNotSet
			// 
			resources.ApplyResources(this.radioNotSet, "radioNotSet");
			this.radioNotSet.Name = "radioNotSet";
			this.radioNotSet.CheckedChanged += new System.EventHandler(this.radioNotSet_CheckedChanged);
			// 
			// listOutputsAvail
			// 
			resources.ApplyResources(this.listOutputsAvail, "listOutputsAvail");
			this.listOutputsAvail.Name = "listOutputsAvail";
			// 
			// textDuration
			// 
			resources.ApplyResources(this.textDuration, "textDuration");
			this.textDuration.Name = "textDuration";
			this.textDuration.ReadOnly = true;
			// 
			// labelDuration
			// 
			this.labelDuration.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.labelDuration, "labelDuration");
			this.labelDuration.Name = "labelDuration";
			// 
			// textReadings
			// 
			resources.ApplyResources(this.textReadings, "textReadings");
			this.textReadings.Name = "textReadings";
			this.textReadings.ReadOnly = true;
			// 
			// labelReadings
			// 
			this.labelReadings.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.labelReadings, "labelReadings");
			this.labelReadings.Name = "labelReadings";
			// 
			// labelLowThresh
			// 
			resources.ApplyResources(this.labelLowThresh, "labelLowThresh");
			this.labelLowThresh.Name = "labelLowThresh";
			// 
			// labelHighThresh
			// 
			resources.ApplyResources(this.labelHighThresh, "labelHighThresh");
			this.labelHighThresh.Name = "labelHighThresh";
			// 
			// labelDigOutActive
			// 
			resources.ApplyResources(this.labelDigOutActive, "labelDigOutActive");
			this.labelDigOutActive.Name = "labelDigOutActive";
			// 
			// labelEvent
			// 
			resources.ApplyResources(this.labelEvent, "labelEvent");
			this.labelEvent.Name = "labelEvent";
			// 
			// textDeadband
			// 
			resources.ApplyResources(this.textDeadband, "textDeadband");
			this.textDeadband.Name = "textDeadband";
			this.textDeadband.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			this.textDeadband.Validating += new System.ComponentModel.CancelEventHandler(this.textDeadband_Update);

			// 
			// textLowThresh
			// 
			resources.ApplyResources(this.textLowThresh, "textLowThresh");
			this.textLowThresh.Name = "textLowThresh";
			this.textLowThresh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			this.textLowThresh.Validating += new System.ComponentModel.CancelEventHandler(this.textLowThresh_Update);
			// 
			// textHighThresh
			// 
			resources.ApplyResources(this.textHighThresh, "textHighThresh");
			this.textHighThresh.Name = "textHighThresh";
			this.textHighThresh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			this.textHighThresh.Validating += new System.ComponentModel.CancelEventHandler(this.textHighThresh_Update);
			// 
			// radioVolActive
			// 
			resources.ApplyResources(this.radioVolActive, "radioVolActive");
			this.radioVolActive.Name = "radioVolActive";
			this.radioVolActive.CheckedChanged += new System.EventHandler(this.radioVolActive_CheckedChanged);
			// 
			// radioInThresh
			// 
			resources.ApplyResources(this.radioInThresh, "radioInThresh");
			this.radioInThresh.Name = "radioInThresh";
			this.radioInThresh.CheckedChanged += new System.EventHandler(this.radioInThresh_CheckedChanged);
			// 
			// radioOutThresh
			// 
			resources.ApplyResources(this.radioOutThresh, "radioOutThresh");
			this.radioOutThresh.Name = "radioOutThresh";
			this.radioOutThresh.CheckedChanged += new System.EventHandler(this.radioOutThresh_CheckedChanged);
			// 
			// radioLssThresh
			// 
			resources.ApplyResources(this.radioLssThresh, "radioLssThresh");
			this.radioLssThresh.Name = "radioLssThresh";
			this.radioLssThresh.CheckedChanged += new System.EventHandler(this.radioLssThresh_CheckedChanged);
			// 
			// radioGrtThres
			// 
			resources.ApplyResources(this.radioGrtThres, "radioGrtThres");
			this.radioGrtThres.Name = "radioGrtThres";
			this.radioGrtThres.CheckedChanged += new System.EventHandler(this.radioGrtThres_CheckedChanged);
			// 
			// comboDigOutActive
			// 
			this.comboDigOutActive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboDigOutActive, "comboDigOutActive");
			this.comboDigOutActive.Name = "comboDigOutActive";
			this.comboDigOutActive.SelectedIndexChanged += new System.EventHandler(this.comboDigOutActive_SelectedIndexChanged);
			// 
			// textMeasType
			// 
			resources.ApplyResources(this.textMeasType, "textMeasType");
			this.textMeasType.Name = "textMeasType";
			this.textMeasType.ReadOnly = true;
			// 
			// labelMeasType
			// 
			this.labelMeasType.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.labelMeasType, "labelMeasType");
			this.labelMeasType.Name = "labelMeasType";
			// 
			// comboLoggingFunction
			// 
			this.comboLoggingFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboLoggingFunction, "comboLoggingFunction");
			this.comboLoggingFunction.Name = "comboLoggingFunction";
			this.comboLoggingFunction.SelectedIndexChanged += new System.EventHandler(this.comboLoggingFunction_SelectedIndexChanged);
			// 
			// labelLoggingFunction
			// 
			this.labelLoggingFunction.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.labelLoggingFunction, "labelLoggingFunction");
			this.labelLoggingFunction.Name = "labelLoggingFunction";
			// 
			// labelMode
			// 
			this.labelMode.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.labelMode, "labelMode");
			this.labelMode.Name = "labelMode";
			// 
			// labelInterval
			// 
			this.labelInterval.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.labelInterval, "labelInterval");
			this.labelInterval.Name = "labelInterval";
			// 
			// comboInterval
			// 
			this.comboInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboInterval, "comboInterval");
			this.comboInterval.Name = "comboInterval";
			this.comboInterval.SelectedIndexChanged += new System.EventHandler(this.comboInterval_SelectedIndexChanged);
			// 
			// comboMode
			// 
			this.comboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboMode, "comboMode");
			this.comboMode.Name = "comboMode";
			this.comboMode.SelectedIndexChanged += new System.EventHandler(this.comboMode_SelectedIndexChanged);
			// 
			// comboUnits
			// 
			this.comboUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboUnits, "comboUnits");
			this.comboUnits.Name = "comboUnits";
			this.comboUnits.SelectedIndexChanged += new System.EventHandler(this.comboUnits_SelectedIndexChanged);
			// 
			// labelPCalUnits
			// 
			resources.ApplyResources(this.labelPCalUnits, "labelPCalUnits");
			this.labelPCalUnits.Name = "labelPCalUnits";
			// 
			// checkAutoZero
			// 
			resources.ApplyResources(this.checkAutoZero, "checkAutoZero");
			this.checkAutoZero.Name = "checkAutoZero";
			this.checkAutoZero.CheckedChanged += new System.EventHandler(this.checkAutoZero_CheckedChanged);
			// 
			// labelGroundLevelUnits
			// 
			resources.ApplyResources(this.labelGroundLevelUnits, "labelGroundLevelUnits");
			this.labelGroundLevelUnits.Name = "labelGroundLevelUnits";
			// 
			// labelOffsetUnits
			// 
			resources.ApplyResources(this.labelOffsetUnits, "labelOffsetUnits");
			this.labelOffsetUnits.Name = "labelOffsetUnits";
			// 
			// labelChannel
			// 
			resources.ApplyResources(this.labelChannel, "labelChannel");
			this.labelChannel.Name = "labelChannel";
			// 
			// textGroundLevel
			// 
			resources.ApplyResources(this.textGroundLevel, "textGroundLevel");
			this.textGroundLevel.Name = "textGroundLevel";
			this.textGroundLevel.Validated += new System.EventHandler(this.textGroundLevel_TextChanged);
			this.textGroundLevel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			// 
			// textOffset
			// 
			resources.ApplyResources(this.textOffset, "textOffset");
			this.textOffset.Name = "textOffset";
			this.textOffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			this.textOffset.Validating += new System.ComponentModel.CancelEventHandler(this.textOffset_TextChanged);
			// 
			// labelOffset
			// 
			resources.ApplyResources(this.labelOffset, "labelOffset");
			this.labelOffset.Name = "labelOffset";
			// 
			// textPCal
			// 
			resources.ApplyResources(this.textPCal, "textPCal");
			this.textPCal.Name = "textPCal";
			this.textPCal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			this.textPCal.Validating += new System.ComponentModel.CancelEventHandler(this.textPCal_TextChanged);
			// 
			// labelPCal
			// 
			resources.ApplyResources(this.labelPCal, "labelPCal");
			this.labelPCal.Name = "labelPCal";
			// 
			// labelSensorType
			// 
			resources.ApplyResources(this.labelSensorType, "labelSensorType");
			this.labelSensorType.Name = "labelSensorType";
			// 
			// comboSensorType
			// 
			this.comboSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboSensorType, "comboSensorType");
			this.comboSensorType.Name = "comboSensorType";
			this.comboSensorType.SelectedIndexChanged += new System.EventHandler(this.comboSensorType_SelectedIndexChanged);
			// 
			// labelGroundLevel
			// 
			resources.ApplyResources(this.labelGroundLevel, "labelGroundLevel");
			this.labelGroundLevel.Name = "labelGroundLevel";
			// 
			// comboApplication
			// 
			this.comboApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboApplication, "comboApplication");
			this.comboApplication.Name = "comboApplication";
			this.comboApplication.SelectedIndexChanged += new System.EventHandler(this.comboApplication_SelectedIndexChanged);

			// 
			// buttonProgramNow
			// 
			resources.ApplyResources(this.buttonProgramNow, "buttonProgramNow");
			this.buttonProgramNow.Name = "buttonProgramNow";
			this.buttonProgramNow.Click += new System.EventHandler(this.buttonProgramNow_Click);
			// 
			// buttonReadConfig
			// 
			resources.ApplyResources(this.buttonReadConfig, "buttonReadConfig");
			this.buttonReadConfig.Name = "buttonReadConfig";
			this.buttonReadConfig.Click += new System.EventHandler(this.buttonReadConfig_Click);
			// 
			// buttonSaveConfig
			// 
			resources.ApplyResources(this.buttonSaveConfig, "buttonSaveConfig");
			this.buttonSaveConfig.Name = "buttonSaveConfig";
			this.buttonSaveConfig.Click += new System.EventHandler(this.buttonSaveConfig_Click);
			// 
			// buttonLoadConfig
			// 
			resources.ApplyResources(this.buttonLoadConfig, "buttonLoadConfig");
			this.buttonLoadConfig.Name = "buttonLoadConfig";
			this.buttonLoadConfig.Click += new System.EventHandler(this.buttonLoadConfig_Click);
			// 
			// buttonNewConfig
			// 
			resources.ApplyResources(this.buttonNewConfig, "buttonNewConfig");
			this.buttonNewConfig.Name = "buttonNewConfig";
			this.buttonNewConfig.Click += new System.EventHandler(this.buttonNewConfig_Click);
			// 
			// m_objOverflowSensor
			// 
			resources.ApplyResources(this.m_objOverflowSensor, "m_objOverflowSensor");
			this.m_objOverflowSensor.Name = "m_objOverflowSensor";
			this.m_objOverflowSensor.Load += new System.EventHandler(this.m_objOverflowSensor_Load);
			// 
			// m_objFlowMeter
			// 
			resources.ApplyResources(this.m_objFlowMeter, "m_objFlowMeter");
			this.m_objFlowMeter.Name = "m_objFlowMeter";
			// 
			// m_objPump
			// 
			resources.ApplyResources(this.m_objPump, "m_objPump");
			this.m_objPump.Name = "m_objPump";
			// 
			// m_objRainGauge
			// 
			resources.ApplyResources(this.m_objRainGauge, "m_objRainGauge");
			this.m_objRainGauge.Name = "m_objRainGauge";
			// 
			// m_objConstRectWeir
			// 
			resources.ApplyResources(this.m_objConstRectWeir, "m_objConstRectWeir");
			this.m_objConstRectWeir.Name = "m_objConstRectWeir";

			// 
			// m_objLookupTable
			// 
			resources.ApplyResources(this.m_objLookupTable, "m_objLookupTable");
			this.m_objLookupTable.Name = "m_objLookupTable";

			// 
			// m_objPolynomialFormula
			// 
			resources.ApplyResources(this.m_objPolynomialFormula, "m_objPolynomialFormula");
			this.m_objPolynomialFormula.Name = "m_objPolynomialFormula";
			// 
			// m_objRectWeir
			// 
			resources.ApplyResources(this.m_objRectWeir, "m_objRectWeir");
			this.m_objRectWeir.Name = "m_objRectWeir";
			// 
			// m_objVenturiChannel
			// 
			resources.ApplyResources(this.m_objVenturiChannel, "m_objVenturiChannel");
			this.m_objVenturiChannel.Name = "m_objVenturiChannel";
			// 
			// m_objVNotchWeir
			// 
			resources.ApplyResources(this.m_objVNotchWeir, "m_objVNotchWeir");
			this.m_objVNotchWeir.Name = "m_objVNotchWeir";

			// 
			// ProgramForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonNewConfig);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.buttonProgramNow);
			this.Controls.Add(this.buttonReadConfig);
			this.Controls.Add(this.buttonSaveConfig);
			this.Controls.Add(this.buttonLoadConfig);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "ProgramForm";
			this.Load += new System.EventHandler(this.ProgramForm_Load);
			this.Closed += new System.EventHandler(this.ProgramForm_Closed);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.grpPhone.ResumeLayout(false);
			this.grpPhone.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.groupBox_LogFunc.ResumeLayout(false);
			this.groupBox_LogFunc.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Other Methods

		/// <summary>
		/// compares the values in Alarms point against the channel apps and
		/// warns user if any clash
		/// </summary>
		private bool ShowAuxPowerWarning()
		{
			// Sensor numbers that trigger the warning when a digital channel with the flow
			// application uses one of them; the values are used exactly as listed.
			ArrayList list = new ArrayList();
			List<Channel> warning_chans = new List<Channel>();
			list.AddRange(new int[] {7, 25, 12, 22, 19});
			bool bolFound = false;
			// Scans every channel, so channels that are not available are checked too.
			foreach(Channel ch in primeLog.LoggChannel)
			{
				if(	ch.ChannelType == enChanType.Digital 
					 && ch.DigSensor.ApplicationInt == CmdHostDigitalInfo.enDigApp.Flow 
					 && list.Contains(ch.DigSensor.SensorNumber))
				{
					bolFound = true;
					warning_chans.Add(ch);
				}
			}
			string sMessage = "";
			if(bolFound)
			{
				foreach(Channel ch in warning_chans)
				{
					// Each matching channel's display name goes on its own line and is inserted
					// into the localised warning text.
					sMessage += "\n" + PLUtility.Instance.ChannelName[ch.ChannelNum];
				}
				// Yes lets programming go ahead; No returns false, and buttonProgramNow_Click then
				// does nothing at all.
				if(MessageBox.Show(this, string.Format(resourceManager.GetString("srAuxPowerWarning"), sMessage), resourceManager.GetString("srAuxPowerWarningCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1)==DialogResult.Yes)
					return true;
				else 
					return false;
			}
			// With no matching channel there is no prompt and programming continues.
			return true;
		}
		/// <summary>
		/// Initialises the form
		/// </summary>
		/// <param name="a_objThis">this form for Lifetime calls</param>
		/// <param name="a_objHost">The host for Lifetime calls</param>
		public void Initialise(PlugIn.IPlugBI a_objThis, PlugIn.IHostBI a_objHost)
		{
			// Kept for the event-data save that follows a successful program.
			m_objThis = a_objThis;
			m_objHost	= a_objHost;
		}
		/// <summary>
		/// set the logger and update the form
		/// </summary>
		/// <param name="a_objReadbackForm">The form containing the logger to be updated</param>
		internal void SetLogger(ReadbackForm a_objReadbackForm)
		{
			// A readback logger whose serial number is 0 is ignored, and the form keeps its
			// current logger and fields.
			if(a_objReadbackForm.PrimeLog.SerialNumber != 0)
			{
				SetLogger(a_objReadbackForm.PrimeLog);
				// Fields are refilled with the current readback flag; this method does not set the
				// flag.
				PopulateFields(m_blnReadBackFromLogger);
			}
		}
		/// <summary>
		/// Update settings for com port or modem port
		/// </summary>
		/// <param name="a_objSerialPortSettings">The serial port settings</param>
		/// <param name="a_objModemPortSettings">The modem port settings</param>
		public void UpdateCommsSettings(SerialPortSettings a_objSerialPortSettings, ModemPortSettings a_objModemPortSettings)
		{
			// Only the form's fields change. The current Logger is not handed these objects; they
			// are used the next time a Logger is built here.
			m_objSerialPortSettings = a_objSerialPortSettings;
			m_objModemPortSettings = a_objModemPortSettings;
		}
		/// <summary>
		/// Updates the logger with auto cal values from file
		/// </summary>
		/// <param name="logger">Logger to be auto cal'ed</param>
		private void GetChlorineValues(ref Logger logger)
		{
			// Looks for any available analogue channel of primeLog whose sensor index maps to
			// sensor number 30. Only then are the four calibration values read from the config
			// file.
			bool chlorine1pt = false;
			for(int i=0; i<primeLog.MaxPrimeLogChannels; i++)
			{
				if((primeLog.LoggChannel[i].ChannelType == enChanType.Analogue) &&
					primeLog.LoggChannel[i].ChannelAvailable)
				{
					if(PLUtility.Instance.IndexToSensorNumber(primeLog.LoggChannel[i].AnaSensor.SensorIndex, true) == 30)
						chlorine1pt = true;
				}
			}
			if(chlorine1pt)
			{
				// Each key is read from the ChlorineCalibrationSettings section, with the logger's
				// current value passed along in the call.
				Valmebex.Utilities.ConfigFile config = new Valmebex.Utilities.ConfigFile();
				logger.ChlorineGain = config.GetDouble("ChlorineCalibrationSettings", "gain", logger.ChlorineGain);
				logger.ChlorineDefaultOffsetV = config.GetDouble("ChlorineCalibrationSettings", "defaultOffsetV", logger.ChlorineDefaultOffsetV);
				logger.ChlorineDefaultOffsetMgL = config.GetDouble("ChlorineCalibrationSettings", "defaultOffsetMgL", logger.ChlorineDefaultOffsetMgL);
				logger.ChlorineSpanV = config.GetDouble("ChlorineCalibrationSettings", "spanV", logger.ChlorineSpanV);
			}
		}

		#endregion	
	
		#region Site Status Pane
		private void radioNever_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the radio being checked sets the logger; the one being unchecked leaves it.
			if(!radioNever.Checked)
				return;
			primeLog.Synchronise = enSync.SyncNever;
			// The seconds box is enabled only for the "more than" choice, because only that mode
			// parses it when programming.
			textSeconds.Enabled = false;
		}

		private void radioAlways_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioAlways.Checked)
				return;
			primeLog.Synchronise = enSync.SyncAlways;
			textSeconds.Enabled = false;
		}

		private void radioMoreThan_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!radioMoreThan.Checked)
				return;
			primeLog.Synchronise = enSync.SyncTime;
			textSeconds.Enabled = true;
		}

		/// <summary>
		/// The logger keeps at most 32 characters; a 40-character name is stored as its first 32,
		/// while the box still shows all 40.
		/// </summary>
		private void textSiteName_TextChanged(object sender, System.EventArgs e)
		{
			primeLog.SiteName = textSiteName.Text;
			if(primeLog.SiteName.Length > 32)
				primeLog.SiteName = primeLog.SiteName.Substring(0,32);
			// Saving is possible only with a non-empty site name.
			if(primeLog.SiteName != "")
				buttonSaveConfig.Enabled = true;
			else
				buttonSaveConfig.Enabled = false;
		}

		private void textNotes_TextChanged(object sender, System.EventArgs e)
		{
			// The logger keeps at most 59 characters of the notes; the box keeps the full text.
			primeLog.Notes = textNotes.Text;
			if(primeLog.Notes.Length > 59)
				primeLog.Notes = primeLog.Notes.Substring(0,59);
		}

        /// <summary>
        /// Populates all the fields on the form using the primelog object
        /// </summary>
        internal void PopulateFields(bool a_blnReadBackFromLogger)
		{
			string strTemp;

			// The logger type combo is filled first, then the entry whose text matches the current
			// type's name is selected.
			PopulateLoggerTypeBox();
			strTemp = PLUtility.Instance.IndexToLoggerString(System.Convert.ToInt32(primeLog.LoggerType));
			comboLoggerType.SelectedIndex = comboLoggerType.FindStringExact(strTemp);

			PopulatePresRatingBox();

			// Sensor number of the first analogue channel, used below to pick the pressure rating.
			int sensorNum = PLUtility.Instance.IndexToSensorNumber(primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1)].AnaSensor.SensorIndex, true);
		
			// A serial number of 0 means no device has been read or programmed, so the box is left
			// blank.
			if(primeLog.SerialNumber != 0)
				textSerNo.Text = primeLog.SerialNumber.ToString();
			else
				textSerNo.Text = "";

			textSiteName.Text = primeLog.SiteName;
			textNotes.Text = primeLog.Notes;

			// The type goes from enum to name to index and is applied again through SetLoggerType,
			// so the logger and the combo agree after the refresh.
			strTemp = PLUtility.Instance.IndexToLoggerString(System.Convert.ToInt32(primeLog.LoggerType));
			comboLoggerType.SelectedIndex = comboLoggerType.FindStringExact(strTemp);
			primeLog.SetLoggerType((enLoggerType)PLUtility.Instance.LoggerStringToIndex(strTemp));

			// The models listed here have no pressure rating choice, so both its label and its
			// combo are hidden.
			if(( primeLog.LoggerType == enLoggerType.Prime2_PnA_1_PlsOn) ||
				( primeLog.LoggerType == enLoggerType.Prime2_PnA_2_PlsOn) ||
				( primeLog.LoggerType == enLoggerType.Prime2_PnA_2_PlsOnModem) ||
				( primeLog.LoggerType == enLoggerType.Prime2_PnA_3_PlsOn) ||
				( primeLog.LoggerType == enLoggerType.Prime2_PnA_1_PlsOnModem) ||
				( primeLog.LoggerType == enLoggerType.Prime2_PnA_1_Portable) ||
                (primeLog.LoggerType == enLoggerType.Prime2_PnA_2_Portable)
                )
			{
				comboPressureRating.Hide();
				labelPressureRating.Hide();
				lblInternalSensor.Visible = false;
			}
			else
			{
				labelPressureRating.Show();
				// The rating entry is selected from the first analogue channel's sensor number
				// even when the combo stays hidden.
				int index = PLUtility.Instance.SensorToPresRating(sensorNum);
				strTemp = PLUtility.Instance.PressureRating[index].RatingDescription;
				comboPressureRating.SelectedIndex = comboPressureRating.FindStringExact(strTemp);
                // The rating combo is shown only for configurations read back or loaded; otherwise
                // the internal-sensor label is shown in its place.
                if (a_blnReadBackFromLogger)
                {
                    comboPressureRating.Show();
                    lblInternalSensor.Visible = false;
                }
                else
                {
                    comboPressureRating.Hide();
                    lblInternalSensor.Visible = true;
                }
			}
	
			// Only one of the three comparisons can be true. Each radio's handler writes back to
			// the logger only when its radio becomes checked.
			radioNever.Checked = primeLog.Synchronise == enSync.SyncNever;
			radioAlways.Checked = primeLog.Synchronise == enSync.SyncAlways;
			radioMoreThan.Checked = primeLog.Synchronise == enSync.SyncTime;
			txtPhoneNumber.Text = primeLog.ThisPhoneNumber;


			// Modem models get the custom modem type and show the phone fields; every other model
			// gets the standard type and hides them.
			if(LoggerTypeModem())
			{
				primeLog.ModemType = enModemType.Custom;
				lblPhoneNumber.Enabled = txtPhoneNumber.Enabled = grpPhone.Visible = true;
			}
			else
			{
				primeLog.ModemType = enModemType.Standard;
				lblPhoneNumber.Enabled = txtPhoneNumber.Enabled = grpPhone.Visible = false;
			}

			if(primeLog.ThisPhoneNumber != "")
				txtPhoneNumber.Text = primeLog.ThisPhoneNumber;
			// A dial-out entry fills its box only when it is non-empty; an empty entry leaves the
			// box with its current text.
			if(primeLog.PhoneNumbersToDial[0] != "")
				txtPhone1.Text = primeLog.PhoneNumbersToDial[0];
			if(primeLog.PhoneNumbersToDial[1] != "")
				txtPhone2.Text = primeLog.PhoneNumbersToDial[1];
			if(primeLog.PhoneNumbersToDial[2] != "")
				txtPhone3.Text = primeLog.PhoneNumbersToDial[2];
			if(primeLog.PhoneNumbersToDial[3] != "")
				txtPhone4.Text = primeLog.PhoneNumbersToDial[3];

		}

		/// <summary>
		/// Lists the names for logger type values 0 to 11 in order.
		/// comboLoggerType_SelectedIndexChanged casts the combo position straight to enLoggerType,
		/// so this order must match the enum.
		/// </summary>
		internal void PopulateLoggerTypeBox()
		{
			int iIndex, iCount;

			string[] items = new string[12];
			
			iIndex = 0;
			iCount = 0;
			for (;iIndex < 12; iIndex++)
			{
				items[iCount++] = PLUtility.Instance.IndexToLoggerString(iIndex);
			}
			m_objCSUtil.setComboItems(iCount, items, comboLoggerType);
		}

		/// <summary>
		/// One entry per pressure rating, in table order, so the combo position is the rating index
		/// that PresRatingToSensor expects.
		/// </summary>
		internal  void PopulatePresRatingBox()
		{
			string[] items = new string[PLUtility.Instance.PressureRating.Length];
			for(int i=0; i<PLUtility.Instance.PressureRating.Length; i++)
			{
				items[i] = PLUtility.Instance.PressureRating[i].RatingDescription;
			}
			m_objCSUtil.setComboItems(PLUtility.Instance.PressureRating.Length, items, comboPressureRating);
		}

		/// <summary>
		/// PopulateFields also sets this combo; when the position already matches the logger type,
		/// nothing happens and no prompt appears.
		/// </summary>
		private void comboLoggerType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboLoggerType.SelectedIndex != (int)primeLog.LoggerType)
			{
				// Changing the model clears what was set before, so the user must confirm.
				DialogResult result = MessageBox.Show(this, resourceManager.GetString("srPreviousSelectionCleared"), resourceManager.GetString("srLoggerChanged"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				if(result == DialogResult.Yes)
				{	
					// On Yes the new type is applied, then SetLogger rebuilds the channel list and
					// PopulateFields refreshes the first tab.
					primeLog.SetLoggerType((enLoggerType)comboLoggerType.SelectedIndex);
					SetLogger(primeLog);
					PopulateFields(m_blnReadBackFromLogger);
				}
				else
					comboLoggerType.SelectedIndex = (int)primeLog.LoggerType;
			}
		}

		private void comboPressureRating_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Goes from rating position to sensor number to sensor index, the form that SetSensor
			// takes.
			int sensorNum = PLUtility.Instance.PresRatingToSensor(comboPressureRating.SelectedIndex);
			int index = PLUtility.Instance.SensorNumberToIndex(sensorNum, true);

			// Writes only when the sensor actually changes. The second analogue channel follows
			// the first, but only when it is available.
			if(index != primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1)].AnaSensor.SensorIndex)
			{
				primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1)].AnaSensor.SetSensor(index);
				if(primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimePlusAnaOn2)].ChannelAvailable)
					primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimePlusAnaOn2)].AnaSensor.SetSensor(index);
			}
		}


		#endregion

		#region Channel Configuration Pane
		private void comboChannel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo holds channel names, so the index into LoggChannel is looked up by name
			// rather than taken from the combo position.
			string str = comboChannel.SelectedItem.ToString();
			m_intChannelIndex = PLUtility.Instance.ChannelNameToIndex(str);
			int chanType = System.Convert.ToInt32(primeLog.LoggChannel[m_intChannelIndex].ChannelType);
			if(chanType == System.Convert.ToInt32(enChanType.Digital))
			{
				// Digital channels have no analogue sensor settings. Their application list is
				// filled, and the application is selected directly by its value.
				HideAnalogueSensFields();
				PopulateApplicationBox(chanType);
				comboApplication.SelectedIndex = System.Convert.ToInt32(primeLog.LoggChannel[m_intChannelIndex].DigSensor.ApplicationInt);
			}
			else
			{
				// Analogue channels select their sensor instead. When that changes the selection,
				// the sensor handler fills and selects the application, and that in turn fills the
				// logging functions.
				PopulateSensorBox();
				comboSensorType.SelectedIndex = primeLog.LoggChannel[m_intChannelIndex].AnaSensor.SensorIndex;
			}

			// The logging-function group is enabled for analogue channels, and for digital
			// channels only when application position 0 is selected.
			groupBox_LogFunc.Enabled = (System.Convert.ToInt32(primeLog.LoggChannel[m_intChannelIndex].ChannelType) != System.Convert.ToInt32(enChanType.Digital)) || comboApplication.SelectedIndex == 0;
		}

		/// <summary>
		/// Only available channels are listed, in channel order, so the count handed to
		/// setComboItems can be smaller than the array.
		/// </summary>
		internal void PopulateChannelBox()
		{
			int iIndex, count;

			string[] items = new string[primeLog.MaxPrimeLogChannels];

			iIndex = 0;
			count = 0;
			for ( ;iIndex < primeLog.MaxPrimeLogChannels; iIndex++)
			{
				if (primeLog.LoggChannel[iIndex].ChannelAvailable == true) 
				{
					items[count++] = PLUtility.Instance.ChannelName[iIndex];
				}
			}
			m_objCSUtil.setComboItems(count, items, comboChannel);
		}

		private void comboApplication_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int intIndex;

			// For digital channels the combo position is the application value. For analogue
			// channels the position is counted within the sensor's application group and has to be
			// converted to the application value.
			if(primeLog.LoggChannel[m_intChannelIndex].ChannelType == enChanType.Digital)
				intIndex = comboApplication.SelectedIndex;
			else
			{
				sAppGroup.enAppGroup appGroup = PLUtility.Instance.SensorIndexToAppGroup(primeLog.LoggChannel[m_intChannelIndex].AnaSensor.SensorIndex);
				intIndex = System.Convert.ToInt32(PLUtility.Instance.IndexToApp(appGroup, comboApplication.SelectedIndex));
			}
			// The application is stored first, because ShowApplication reads the channel's
			// application object for the new panel.
			primeLog.LoggChannel[m_intChannelIndex].SetApplication(intIndex);
			this.SuspendLayout();
			// The panel recorded from the last call is hidden before the new one is shown, so that
			// only one application panel is visible. Layout is suspended while panels change.
			HideApplication(m_intApplicationChanType, m_intApplicationIndex);
			// The measurement type that ShowApplication returns becomes the channel's measurement
			// type, and the logging-function list is then built from it.
			primeLog.LoggChannel[m_intChannelIndex].SetMeasType(ShowApplication(System.Convert.ToInt32(primeLog.LoggChannel[m_intChannelIndex].ChannelType), intIndex));
			PopulateLoggingFuncBox(m_intChannelIndex);
			comboLoggingFunction.SelectedIndex = 0;
			this.ResumeLayout();

			// Recorded so that the next application change hides this panel.
			m_intApplicationChanType = System.Convert.ToInt32(primeLog.LoggChannel[m_intChannelIndex].ChannelType);
			m_intApplicationIndex = intIndex;

			// Offset, scale and ground level are shown in units that depend on the application, so
			// the analogue fields are refilled.
			if (primeLog.LoggChannel[m_intChannelIndex].ChannelType == enChanType.Analogue)
				PopulateSensorFields(comboSensorType.SelectedIndex);
			// Output availability is worked out again from the logger model and from every event.
			UpdateOutputList();
		}

		private void PopulateApplicationBox(int a_intChanType)
		{
			int count, iMaxItems;
			string[] items;

			if (a_intChanType == System.Convert.ToInt32(enChanType.Digital))
			{
				// Digital channels offer every digital application up to the maximum index.
				iMaxItems = PLUtility.Instance.GetMaxApplicationIndex(a_intChanType, 0, false);
				items = new string[iMaxItems];
				for (count = 0; count < iMaxItems; count++)
				{
					items[count] = PLUtility.Instance.IndexToApplicationName((enChanType)a_intChanType, count);
				}
			}
			else
			{
				// Analogue channels offer only the applications in their sensor's group; each
				// group position is turned into an application value to get its name.
				sAppGroup.enAppGroup appGroup = PLUtility.Instance.SensorIndexToAppGroup(primeLog.LoggChannel[m_intChannelIndex].AnaSensor.SensorIndex);
				iMaxItems = PLUtility.Instance.GetMaxApp(appGroup);
				items = new string[iMaxItems];
				for (count = 0; count < items.Length; count++)
				{
					int intApp = System.Convert.ToInt32(PLUtility.Instance.IndexToApp(appGroup, count));
					items[count] = PLUtility.Instance.IndexToApplicationName((enChanType)a_intChanType, intApp);
				}
			}

			// When the loops finish, count equals the number of items, so the whole array is used.
			m_objCSUtil.setComboItems(count, items, comboApplication);
		}

		/// <summary>
		/// Shows the configuration panel for the selected application, fills it from the channel's
		/// application object (whose runtime type must match the cast), and returns the measurement
		/// type that application produces. A channel type that is neither digital nor analogue
		/// returns Nil.
		/// </summary>
		private LoggingFunctionEnum ShowApplication(int a_intChanType, int a_intIndex)
		{
			LoggingFunctionEnum intMeasType = LoggingFunctionEnum.Nil;
			if (a_intChanType == System.Convert.ToInt32(enChanType.Digital))
			{
				CmdHostDigitalInfo.enDigApp appIndex;
				appIndex = (CmdHostDigitalInfo.enDigApp)a_intIndex;

				switch (appIndex)
				{
					case CmdHostDigitalInfo.enDigApp.Flow:
						intMeasType = LoggingFunctionEnum.Flow;
						m_objFlowMeter.Show();
						m_objFlowMeter.SetFormUtilities(m_objCSUtil);
						// The second argument is true only for the two digital output channels.
						m_objFlowMeter.PopulateControl((PrimeLogControl.FlowMeter)primeLog.LoggChannel[m_intChannelIndex].DigSensor.Application,
							(m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimeDigO1) || m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimeDigO2))); 
                        // For a flow meter, the events box follows the low-flow state kept in
                        // m_blnEnableEventsBox, and its tick follows the meter's own ShowEvents
                        // setting.
                        checkBoxEvents.Enabled = m_blnEnableEventsBox;
						checkBoxEvents.Checked = m_objFlowMeter.ShowEvents;
						break;
					case CmdHostDigitalInfo.enDigApp.Rain:
						intMeasType = LoggingFunctionEnum.Rainfall;
						m_objRainGauge.Show();
						m_objRainGauge.PopulateControl((PrimeLogControl.RainGauge)primeLog.LoggChannel[m_intChannelIndex].DigSensor.Application); 
                        // Rain, pump and overflow channels cannot use events, so the box is
                        // unticked and disabled.
                        checkBoxEvents.Checked = checkBoxEvents.Enabled = false;
						break;
					case CmdHostDigitalInfo.enDigApp.Pump:
						intMeasType = LoggingFunctionEnum.Flow;
						m_objPump.Show();
						m_objPump.PopulateControl((PrimeLogControl.Pump)primeLog.LoggChannel[m_intChannelIndex].DigSensor.Application); 
                        checkBoxEvents.Checked = checkBoxEvents.Enabled = false;
						break;
					case CmdHostDigitalInfo.enDigApp.Overflow:
						intMeasType = LoggingFunctionEnum.TotalFlow;
						m_objOverflowSensor.Show();
						m_objOverflowSensor.PopulateControl((PrimeLogControl.OverflowSensor)primeLog.LoggChannel[m_intChannelIndex].DigSensor.Application);
						checkBoxEvents.Checked = checkBoxEvents.Enabled = false;
						break;
				}
				// For digital channels the logging-function group is enabled only for application
				// value 0.
				groupBox_LogFunc.Enabled = (a_intIndex == 0);
			}
			else if (a_intChanType == System.Convert.ToInt32(enChanType.Analogue))
			{
				switch ((enAnaApp)a_intIndex)
				{
					case enAnaApp.LevelBGD:
						intMeasType = LoggingFunctionEnum.Level;
						break;
					case enAnaApp.LevelAGL:
						intMeasType = LoggingFunctionEnum.Height;
						break;
					case enAnaApp.Rect:
						intMeasType = LoggingFunctionEnum.Flow;
						m_objRectWeir.Show();
						m_objRectWeir.PopulateControl((RectangularWeir)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application); 
						break;
					case enAnaApp.ConstRect:
						intMeasType = LoggingFunctionEnum.Flow;
						m_objConstRectWeir.Show();
						m_objConstRectWeir.PopulateControl((ConstrictedRectangularWeir)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application); 
						break;
					case enAnaApp.VNotch:
						intMeasType = LoggingFunctionEnum.Flow;
						m_objVNotchWeir.Show();
						m_objVNotchWeir.PopulateControl((PrimeLogControl.VNotchWeir)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application); 
						break;
					case enAnaApp.Venturi:
						intMeasType = LoggingFunctionEnum.Flow;
						m_objVenturiChannel.Show();
						m_objVenturiChannel.PopulateControl((PrimeLogControl.VenturiChannel)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application);
						break;
					case enAnaApp.Polynomial:
						intMeasType = LoggingFunctionEnum.Flow;
						m_objPolynomialFormula.Show();
						m_objPolynomialFormula.PopulateControl((PrimeLogControl.PolynomialFormula)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application); 
						break;
					// These analogue applications have no panel; only their measurement type is
					// set.
					case enAnaApp.LookUp:
						intMeasType = LoggingFunctionEnum.Flow;
						break;
					case enAnaApp.OCBypass:
						intMeasType = LoggingFunctionEnum.ODzVelocity;
						break;
					case enAnaApp.OCLin:
						intMeasType = LoggingFunctionEnum.FlowRate;
						break;
					case enAnaApp.OCTriangular:
						intMeasType = LoggingFunctionEnum.Tilt;
						break;
					case enAnaApp.Min420:
						intMeasType = LoggingFunctionEnum.Pump;
						break;
					case enAnaApp.AnaMath:
						intMeasType = LoggingFunctionEnum.TotalFlow;
						break;
					case enAnaApp.EchoStandard:
						intMeasType = LoggingFunctionEnum.VelocityAverage;
						break;
					case enAnaApp.EchoChannel:
						intMeasType = LoggingFunctionEnum.VelocitySurface;
						break;
					case enAnaApp.Echo75Percent:
						intMeasType = LoggingFunctionEnum.VelocityBottom;
						break;
					case enAnaApp.DelRayChannel:
						intMeasType = LoggingFunctionEnum.ChannelFlow;
						break;
				}
				// Events can be used with every analogue application.
				checkBoxEvents.Enabled = true;
			}
			return intMeasType;
		}

		/// <summary>
		/// Hides the panels that ShowApplication can show; applications without a panel need
		/// nothing hidden.
		/// </summary>
		private void HideApplication(int a_intChanType, int a_intIndex)
		{
			if (a_intChanType == System.Convert.ToInt32(enChanType.Digital))
			{
				switch (((CmdHostDigitalInfo.enDigApp)a_intIndex))
				{
					case CmdHostDigitalInfo.enDigApp.Flow:
						m_objFlowMeter.Hide();
						break;
					case CmdHostDigitalInfo.enDigApp.Rain:
						m_objRainGauge.Hide();
						break;
					case CmdHostDigitalInfo.enDigApp.Pump:
						m_objPump.Hide();
						break;
					case CmdHostDigitalInfo.enDigApp.Overflow:
						m_objOverflowSensor.Hide();
						break;
				}
			}
			else
			{
				switch ((enAnaApp)a_intIndex)
				{
					case enAnaApp.Rect:
						m_objRectWeir.Hide(); 
						break;
					case enAnaApp.ConstRect:
						m_objConstRectWeir.Hide(); 
						break;
					case enAnaApp.VNotch:
						m_objVNotchWeir.Hide(); 
						break;
					case enAnaApp.Venturi:
						m_objVenturiChannel.Hide();
						break;
					case enAnaApp.Polynomial:
						m_objPolynomialFormula.Hide(); 
						break;
				}
			}
		}

		private void flowMeter1_Changed(object sender, MeterChangeEventArgs e)
		{
			sFlowMeter meterStruct;
			// The channel name is kept before the channel list is rebuilt, so that the same
			// channel can be selected again afterwards.
			string str = comboChannel.Text;

			meterStruct = PLUtility.Instance.FlowMeterUsingSensorNumber(e.Meter.SensorNumber);
			// Meter type 1 makes the paired output channel available (Dig1 pairs with DigO1, Dig3
			// with DigO2); any other meter type removes it from the list.
			int iType = PLUtility.Instance.SensorNumberToMeterType(e.Meter.SensorNumber);
			if (iType != 1)
			{
				if (m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusDig1))
				{
					primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimeDigO1)].ChannelAvailable = false;
				}
				else if (m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusDig3))
				{
					primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimeDigO2)].ChannelAvailable = false;
				}
			}
			else
			{
				if (m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusDig1))
				{
					primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimeDigO1)].ChannelAvailable = true;
				}
				else if (m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusDig3))
				{
					primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimeDigO2)].ChannelAvailable = true;
				}
			}
			// The channel and event lists are rebuilt because channel availability has just
			// changed.
			PopulateChannelBox();
			PopulateEventBox();
			comboChannel.SelectedIndex = comboChannel.FindString(str);
			// The meter's table values are copied into the channel's digital sensor after the
			// selection has been restored, so they land on the channel being edited.
			primeLog.LoggChannel[m_intChannelIndex].DigSensor.Application.m_usM1 = meterStruct.m;
			primeLog.LoggChannel[m_intChannelIndex].DigSensor.Application.m_usC1 = meterStruct.c;
			primeLog.LoggChannel[m_intChannelIndex].DigSensor.SensorConfig = meterStruct.MeterConfig;
			primeLog.LoggChannel[m_intChannelIndex].DigSensor.SensorNumber = meterStruct.SensorNumber;
		}

		/// <summary>
		/// Runs when the rectangular weir panel is validated. Setting Cancel keeps focus in the
		/// panel until the values are acceptable.
		/// </summary>
		private void objRectWeir_Changed(object sender, CancelEventArgs e)
		{
			RectangularWeir objRectWeir;
			objRectWeir = (RectangularWeir)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application;
			// The crest height is checked before the ratio, so the ratio below is never worked out
			// with a zero crest height.
			if(objRectWeir.CrestHeight == 0)
			{
				MessageBox.Show(this, resourceManager.GetString("srPleaseEnterValue"), resourceManager.GetString("srRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if((objRectWeir.MaxHead/objRectWeir.CrestHeight)>2.5)
			{
				MessageBox.Show(this, resourceManager.GetString("srShouldBeLessThan"), resourceManager.GetString("srRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if(objRectWeir.MaxHead < objRectWeir.MinHead)
			{
				MessageBox.Show(this, resourceManager.GetString("srMustBeGreaterThan"), resourceManager.GetString("srRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else
				e.Cancel = false;
		}

		/// <summary>
		/// Checks, in this order, a non-zero crest, channel width and notch width, a notch no wider
		/// than the channel, the 2.5 head-to-crest ratio and head order; the first failure shows
		/// its message and keeps focus in the panel.
		/// </summary>
		private void objConstRectWeir_Changed(object sender, CancelEventArgs e)
		{
			ConstrictedRectangularWeir objConstRectWeir;
			objConstRectWeir = (ConstrictedRectangularWeir)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application;
			if(objConstRectWeir.CrestHeight == 0)
			{
				MessageBox.Show(this, resourceManager.GetString("srPleaseEnterValue"), resourceManager.GetString("srConstRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if(objConstRectWeir.ChannelWidth == 0)
			{
				MessageBox.Show(this, resourceManager.GetString("srPleaseEnterValueB"), resourceManager.GetString("srConstRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if(objConstRectWeir.NotchWidth == 0)
			{
				MessageBox.Show(this, resourceManager.GetString("srPleaseEnterValueb"), resourceManager.GetString("srConstRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if(objConstRectWeir.ChannelWidth < objConstRectWeir.NotchWidth)
			{
				MessageBox.Show(this, resourceManager.GetString("srBGreaterThanb"), resourceManager.GetString("srConstRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if((objConstRectWeir.MaxHead/objConstRectWeir.CrestHeight)>2.5)
			{
				MessageBox.Show(this, resourceManager.GetString("srShouldBeLessThan"), resourceManager.GetString("srConstRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if(objConstRectWeir.MaxHead < objConstRectWeir.MinHead)
			{
				MessageBox.Show(this, resourceManager.GetString("srMustBeGreaterThan"), resourceManager.GetString("srConstRectWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else
				e.Cancel = false;
		}

		/// <summary>
		/// Same checks as the rectangular weir: non-zero crest height, head-to-crest ratio of at
		/// most 2.5, and maximum head not below minimum head.
		/// </summary>
		private void objVNotchWeir_Changed(object sender, CancelEventArgs e)
		{
			PrimeLogControl.VNotchWeir objVNotchWeir;
			objVNotchWeir = (PrimeLogControl.VNotchWeir)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application;
			if(objVNotchWeir.CrestHeight == 0)
			{
				MessageBox.Show(this, resourceManager.GetString("srPleaseEnterValue"), resourceManager.GetString("srVNotchWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if((objVNotchWeir.MaxHead/objVNotchWeir.CrestHeight)>2.5)
			{
				MessageBox.Show(this, resourceManager.GetString("srShouldBeLessThan"), resourceManager.GetString("srVNotchWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else if(objVNotchWeir.MaxHead < objVNotchWeir.MinHead)
			{
				MessageBox.Show(this, resourceManager.GetString("srMustBeGreaterThan"), resourceManager.GetString("srVNotchWeirError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
			else
				e.Cancel = false;
		}

		/// <summary>
		/// Only the head order is checked; when it is correct, Cancel is left as the caller set it.
		/// </summary>
		private void objVenturiChannel_Changed(object sender, CancelEventArgs e)
		{
			PrimeLogControl.VenturiChannel objVenturiChannel;
			objVenturiChannel = (PrimeLogControl.VenturiChannel)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application;
			if(objVenturiChannel.MaxHead < objVenturiChannel.MinHead)
			{
				MessageBox.Show(this, resourceManager.GetString("srMustBeGreaterThan"), resourceManager.GetString("srVenturiChannelError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Only the head order is checked for the polynomial panel.
		/// </summary>
		private void objPolynomialFormula_Changed(object sender, CancelEventArgs e)
		{
			PrimeLogControl.PolynomialFormula objPolynomialFormula;
			objPolynomialFormula = (PrimeLogControl.PolynomialFormula)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Application;

			if(objPolynomialFormula.MaxHead < objPolynomialFormula.MinHead)
			{
				MessageBox.Show(this, resourceManager.GetString("srMustBeGreaterThan"), resourceManager.GetString("srPolynomialFormulaError"), MessageBoxButtons.OK);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// No checks are made for the lookup table.
		/// </summary>
		private void objLookupTable_Changed(object sender, CancelEventArgs e)
		{
		}

		#endregion

		#region Analogue Fields

		private void comboSensorType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Chlorine sensors are recognised by their localised description. For them the
			// calibration, offset and ground level boxes cannot be edited.
			if(comboSensorType.SelectedItem.ToString() == resourceManager.GetString("srPrimeCenseChlorine1pt") ||
				comboSensorType.SelectedItem.ToString() == resourceManager.GetString("srPrimeCenseChlorine2pt"))
			{
				textPCal.Enabled = false;
				textOffset.Enabled = false;
				textGroundLevel.Enabled = false;
			}
			else
			{
				textPCal.Enabled = true;
				textOffset.Enabled = true;
				textGroundLevel.Enabled = true;
			}

			ShowAnalogueSensFields();
			// The auto-zero tick is restored from the flag for this channel: the first analogue
			// channel uses flag 1, any other channel flag 2.
			checkAutoZero.Checked =  m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1) ? m_bolAutoZero1 : m_bolAutoZero2;
			// An internal sensor cannot be changed. For a configuration that was read back the
			// combo is shown locked; otherwise a label is shown instead of it.
			if(primeLog.LoggChannel[m_intChannelIndex].AnaSensor.SensorInternal)
			{
				ShowPCalFields(false);
				comboSensorType.Enabled = false;
                if (m_blnReadBackFromLogger)
                {
                    lblSensorInternal.Visible = false;
                    comboSensorType.Visible = true;
                }
                else
                {
                    lblSensorInternal.Visible = true;
                    comboSensorType.Visible = false; 
                }
			}
			else
			{
				ShowPCalFields(true);
				comboSensorType.Enabled = true;
				lblSensorInternal.Visible = false;
                comboSensorType.Visible = true; 
			}
			// The chosen sensor is stored before the application list is rebuilt, because that
			// list depends on the sensor's application group.
			primeLog.LoggChannel[m_intChannelIndex].AnaSensor.SetSensor(comboSensorType.SelectedIndex);
			PopulateApplicationBox(System.Convert.ToInt32(enChanType.Analogue));
			sAppGroup.enAppGroup iSensorAppGroup = PLUtility.Instance.SensorIndexToAppGroup(comboSensorType.SelectedIndex);
			// The stored application value is turned into its position within the group, and
			// selecting it runs the application handler.
			int intAppIndex = PLUtility.Instance.AppToIndex(iSensorAppGroup, primeLog.LoggChannel[m_intChannelIndex].AnaSensor.ApplicationInt);
			comboApplication.SelectedIndex = intAppIndex;

		}

		public void PopulateSensorFields(int a_intIndex)
		{
			// -1 means no sensor is selected, and then nothing is shown.
			if(a_intIndex != -1)
			{
				Channel objLC = primeLog.LoggChannel[m_intChannelIndex];

				LoggingFunctionEnum anyLogFuncType = LoggingFunctionEnum.Nil;
				DataUnitsType primeLogUnits = new DataUnitsType();
				float PCal;
				float offset;

				// Fetches the channel's logging function type and user units; every conversion
				// below goes from the base units of that type into those user units.
				objLC.GetUserUnits(ref anyLogFuncType, ref primeLogUnits);
	
				checkAutoZero.Text = resourceManager.GetString("srAutoZeroOnProgram");
				switch((enAnaSensType)PLUtility.Instance.IndexToSensorType(a_intIndex))
				{
					case enAnaSensType.Level:
						// A zero calibration gets a default: 5000 for sensor index 0 or 1, 10000
						// for any other; it is shown divided by 100, so 5000 appears as 50.00.
						if(objLC.AnaSensor.Sensor.PCAL == 0)
						{
							if( (a_intIndex == 0) || (a_intIndex == 1))
								objLC.AnaSensor.Sensor.PCAL = 5000;
							else
								objLC.AnaSensor.Sensor.PCAL = 10000;
						}
						PCal = objLC.AnaSensor.Sensor.PCAL / 100;
				
						labelPCal.Text = resourceManager.GetString("srPCal");
						textPCal.Text = PCal.ToString("F2");
						labelPCalUnits.Text = resourceManager.GetString("srmVAt10V");
						// When the selected sensor is a level sensor, the offset comes from the
						// calibration curve; otherwise it is the stored raw offset run through the
						// calibration and converted.
						if( (enAnaSensType)PLUtility.Instance.IndexToSensorType(comboSensorType.SelectedIndex) == enAnaSensType.Level )
						{
							offset = (float)GetAnalogueOffset(m_intChannelIndex);
						}
						else
						{
							offset = (float)objLC.CalValue(System.Convert.ToInt32(objLC.AnaSensor.Sensor.Offset), false, false, eCVRNumber.CVR3);	// Offset gets stored as different units, so get the cal value in mm to show in screen.
							offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType), (DataUnitsEnum)primeLogUnits);
						}

						labelOffset.Text = resourceManager.GetString("srOffset");

						// The offset is shown with its sign, as the Validating handler reads it back.
						textOffset.Text = offset.ToString("F3");
				
						// The ground level is stored in base units and shown in user units.
						offset = objLC.AnaSensor.Sensor.GroundLevel;
						offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType), (DataUnitsEnum)primeLogUnits);
						textGroundLevel.Text = offset.ToString("F3");

						// Weir applications label this value as floor depth; the others label it
						// as ground level.
						if( (objLC.AnaSensor.ApplicationInt == enAnaApp.Rect) || (objLC.AnaSensor.ApplicationInt == enAnaApp.ConstRect) || (objLC.AnaSensor.ApplicationInt == enAnaApp.VNotch ) )
							labelGroundLevel.Text = resourceManager.GetString("srFloorDepth");
						else
							labelGroundLevel.Text = resourceManager.GetString("srGroundLevel2");
				
						checkAutoZero.Visible = true;
						break;
					case enAnaSensType.mA_4_20:
						// For current sensors the calibration box holds the offset in mA, stored
						// multiplied by 100, while the offset and ground level boxes hold minimum
						// and full scale.
						PCal = objLC.AnaSensor.Sensor.Offset / 100;

						labelPCal.Text = resourceManager.GetString("srOffset");
						textPCal.Text = PCal.ToString("F2");
						labelPCalUnits.Text = "mA";
						labelOffset.Text = resourceManager.GetString("srMinScale");
						offset = ((CurrentSensor)objLC.AnaSensor.Sensor).MinScale;
						offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType), (DataUnitsEnum)primeLogUnits);
						textOffset.Text = offset.ToString("F2");
				
						labelGroundLevel.Text = resourceManager.GetString("srFullScale");
						offset = ((CurrentSensor)objLC.AnaSensor.Sensor).FullScale;
						offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType), (DataUnitsEnum)primeLogUnits);
						textGroundLevel.Text = offset.ToString("F2");
				
						checkAutoZero.Checked = checkAutoZero.Visible = false;
						break;
					case enAnaSensType.Voltage:
						// Voltage sensors use the same layout as current sensors, with the offset
						// shown in volts.
						PCal = objLC.AnaSensor.Sensor.Offset / 100;
						
						labelPCal.Text = resourceManager.GetString("srOffset");
						textPCal.Text = PCal.ToString("F2");
						labelPCalUnits.Text = resourceManager.GetString("srV");
						labelOffset.Text = resourceManager.GetString("srMinScale");
						offset = ((VoltageSensor)objLC.AnaSensor.Sensor).MinScale;
						offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(objLC.MeasType), (DataUnitsEnum) objLC.m_objLoggerData[(int)enLogFuncType.Primary].MeasurementUnits);
						textOffset.Text = offset.ToString("F2");
				
						labelGroundLevel.Text = resourceManager.GetString("srFullScale");
						offset = ((VoltageSensor)objLC.AnaSensor.Sensor).FullScale;
						offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType), (DataUnitsEnum)primeLogUnits);
						textGroundLevel.Text = offset.ToString("F2");
				
						// Only sensor indexes 24 and 25 show the checkbox, and for them it carries
						// the calibrate-probe text; other voltage sensors hide and untick it.
						if((objLC.AnaSensor.SensorIndex == 24) || (objLC.AnaSensor.SensorIndex == 25))
						{
							checkAutoZero.Visible = true;
							checkAutoZero.Text = resourceManager.GetString("srCalibrateProbe");
						}
						else
							checkAutoZero.Checked = checkAutoZero.Visible = false;
						break;
				}
				// Offset and ground level units always show the channel's user units.
				labelOffsetUnits.Text = labelGroundLevelUnits.Text = primeLogUnits.ShortDescription;
			}
		}

		private void HideAnalogueSensFields()
		{
			// Used for digital channels, which have no analogue sensor fields.
			labelSensorType.Hide(); comboSensorType.Hide();
            lblSensorInternal.Visible = false;
            lblInternalSensor.Visible = false;
			ShowPCalFields(false);
			labelOffset.Hide(); textOffset.Hide(); labelOffsetUnits.Hide();
			labelGroundLevel.Hide(); textGroundLevel.Hide(); labelGroundLevelUnits.Hide();
			checkAutoZero.Hide();
		}

		private void ShowAnalogueSensFields()
		{
			// Both internal-sensor labels are made visible here;
			// comboSensorType_SelectedIndexChanged and PopulateFields then decide which of them
			// stays visible.
			labelSensorType.Show(); comboSensorType.Show();
            lblInternalSensor.Visible = true;
            lblSensorInternal.Visible = true;

			labelOffset.Show(); textOffset.Show(); labelOffsetUnits.Show();
			labelGroundLevel.Show();  textGroundLevel.Show(); labelGroundLevelUnits.Show();
			checkAutoZero.Show();
		}

		private void ShowPCalFields(bool a_bolShow)
		{
			// One flag sets the visibility of the calibration label, box and units label together.
			labelPCal.Visible = textPCal.Visible = labelPCalUnits.Visible = a_bolShow;
		}

		private void PopulateSensorBox()
		{
			int count;
			// Every analogue sensor is listed in table order, so the combo position is the sensor
			// index that SetSensor and SensorIndexToAppGroup expect.
			int intMaxSensors = PLUtility.Instance.AnalogueSensor.Length;
			string[] items = new string[intMaxSensors];
			

			for(count = 0; count < intMaxSensors; count++)
					items[count] = PLUtility.Instance.AnalogueSensor[count].SensorDescription;

			m_objCSUtil.setComboItems(count, items, comboSensorType);
		}

		/// <summary>
		/// Runs when the calibration box is validated; an empty box changes nothing. Setting Cancel
		/// keeps focus in the box.
		/// </summary>
		private void textPCal_TextChanged(object sender, CancelEventArgs e)
		{
			if(textPCal.Text != "")
			{
				float PCal;
				bool blnError = false;
				int intSensorIndex = comboSensorType.SelectedIndex;
				switch( (enAnaSensType)PLUtility.Instance.IndexToSensorType(intSensorIndex) )
				{
					case enAnaSensType.Level:
						PCal = System.Convert.ToSingle(textPCal.Text);
						// For level sensors this reverses the display: "50.00" is stored as 5000.
						primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor.PCAL = PCal * 100;
						break;
					case enAnaSensType.mA_4_20:
						int sensorNum;
						PCal = System.Convert.ToSingle(textPCal.Text);
						sensorNum = PLUtility.Instance.IndexToSensorNumber(intSensorIndex, true);
						// For current sensors, sensor number 15 accepts 0 to 20 and sensor number
						// 16 accepts 0 to 10; the entry is stored multiplied by 100.
						if( (sensorNum == 15) && ((PCal < 0) || (PCal > 20)) )
							blnError = true;
						else if( (sensorNum == 16) && ((PCal < 0) || (PCal > 10)) )
							blnError = true;
						primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor.Offset = PCal * 100;
						break;
					case enAnaSensType.Voltage:
						PCal = System.Convert.ToSingle(textPCal.Text);
						int sensor = PLUtility.Instance.IndexToSensorNumber(intSensorIndex, true);
						// For voltage sensors the allowed offset range depends on the sensor
						// number: 0 to 2 for sensor 3, 0 to 5 for sensor 4 and 0 to 10 for sensor
						// 5; other numbers are not range-checked.
						switch(sensor)
						{
							case 3:
								if((PCal < 0) || (PCal > 2))
									blnError = true;
								break;
							case 4:
								if((PCal < 0) || (PCal > 5))
									blnError = true;
								break;
							case 5:
								if((PCal < 0) || (PCal > 10))
									blnError = true;
								break;
						}
						primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor.Offset = PCal * 100;
						break;
				}
				// An out-of-range entry shows a message and keeps focus in the box.
				if(blnError)
				{
					MessageBox.Show(this, resourceManager.GetString("srOutOfRange"), resourceManager.GetString("srOffsetError"));
					e.Cancel = true;
				}
			}
		}


		private void textOffset_TextChanged(object sender, CancelEventArgs e)
		{
			float offset;
			
			LoggingFunctionEnum anyLogFuncType = LoggingFunctionEnum.Nil;
			DataUnitsType primeLogUnits = new DataUnitsType();
			// The units are fetched before the text is checked; they are needed to convert the
			// entry back to base units.
			primeLog.LoggChannel[m_intChannelIndex].GetUserUnits(ref anyLogFuncType, ref primeLogUnits);
			if(textOffset.Text != "")
			{
				int intSensorIndex = comboSensorType.SelectedIndex;
				switch( (enAnaSensType)PLUtility.Instance.IndexToSensorType(intSensorIndex) )
				{
					case enAnaSensType.Level:
						double resultDouble;
						try
						{
							// Text that does not parse counts as 0 and is written back to the box
							// as 0.00.
							resultDouble = System.Convert.ToDouble(textOffset.Text);
						}
						catch
						{
							resultDouble = 0;
						}
						textOffset.Text = resultDouble.ToString("F2");
						// The offset in user units is kept as typed, then converted to base units
						// and run through the calibration's inverse to get the raw value the
						// sensor stores.
						m_dblOffsetValue = resultDouble;
						resultDouble = DataUnitsType.ConvertUnits(resultDouble, (DataUnitsEnum)primeLogUnits, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
						primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor.Offset = (float)primeLog.LoggChannel[m_intChannelIndex].UnCalValue(resultDouble, false, false, eCVRNumber.CVR1);
						break;
					case enAnaSensType.mA_4_20:
						// For current and voltage sensors this box holds the minimum scale,
						// converted from user units to base units.
						offset = System.Convert.ToSingle( textOffset.Text );
						offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)primeLogUnits, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
						((CurrentSensor)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor).MinScale = offset;
		
						break;
					case enAnaSensType.Voltage:
						offset = System.Convert.ToSingle( textOffset.Text );
						offset = (float)DataUnitsType.ConvertUnits(offset, (DataUnitsEnum)primeLogUnits, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
						((VoltageSensor)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor).MinScale = offset;
		
						break;
				}
			}
		}

		/// <summary>
		/// Wired to Validated rather than Validating, so a bad entry cannot keep focus; it is
		/// replaced with 0 instead.
		/// </summary>
		private void textGroundLevel_TextChanged(object sender, System.EventArgs e)
		{
			LoggingFunctionEnum anyLogFuncType = LoggingFunctionEnum.Nil;
			DataUnitsType primeLogUnits = new DataUnitsType();
			primeLog.LoggChannel[m_intChannelIndex].GetUserUnits(ref anyLogFuncType, ref primeLogUnits);
			if(textGroundLevel.Text != "")
			{
				float fullscale;
				int intSensorIndex = comboSensorType.SelectedIndex;

				switch( (enAnaSensType)PLUtility.Instance.IndexToSensorType(intSensorIndex) )
				{
					case enAnaSensType.Level:
					{
						double resultDouble;
						try
						{
							resultDouble = System.Convert.ToDouble(textGroundLevel.Text);
						}
						catch
						{
							resultDouble = 0;
						}
						// The parsed value is written back with two decimals, so the box shows
						// what was stored.
						textGroundLevel.Text = resultDouble.ToString("F2");
				
						resultDouble = DataUnitsType.ConvertUnits(resultDouble, (DataUnitsEnum)primeLogUnits, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
						// For level sensors the box holds the ground level, which is stored in
						// base units.
						primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor.GroundLevel = (float)resultDouble;
						break;
					}
					case enAnaSensType.mA_4_20:
						try
						{
							fullscale = System.Convert.ToSingle( textGroundLevel.Text );
						}
						catch
						{
							fullscale = 0;
						}
						textGroundLevel.Text = fullscale.ToString("F2");
						// For current and voltage sensors the box holds the full scale, which is
						// converted to base units in the same way.
						fullscale = (float)DataUnitsType.ConvertUnits(fullscale, (DataUnitsEnum)primeLogUnits, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
						((CurrentSensor)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor).FullScale = fullscale;
		
						break;
					case enAnaSensType.Voltage:
						try
						{
							fullscale = System.Convert.ToSingle( textGroundLevel.Text );
						}
						catch
						{
							fullscale = 0;
						}
						textGroundLevel.Text = fullscale.ToString("F2");
						fullscale = (float)DataUnitsType.ConvertUnits(fullscale, (DataUnitsEnum)primeLogUnits, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
						((VoltageSensor)primeLog.LoggChannel[m_intChannelIndex].AnaSensor.Sensor).FullScale =fullscale;
						break;
				}
			}
		}
		#endregion

		#region Logging Function Pane

		private void comboLoggingFunction_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_intLoggingFunctionIndex = comboLoggingFunction.SelectedIndex;
			// The combo leaves out list entries 1 and 2, so its second entry is the total
			// function, and position 1 is mapped to enLogFuncType.Total before it is used as an
			// index.
			if (m_intLoggingFunctionIndex == 1)
				m_intLoggingFunctionIndex = (int)enLogFuncType.Total;

			LoggerData objLoggerData = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex];
			LoggingFunctionEnum intMeasType = primeLog.LoggChannel[m_intChannelIndex].MeasType;

			// A total function of a rain channel measures rainfall as a height; every other total
			// measures a volume.
			if (m_intLoggingFunctionIndex == (int)enLogFuncType.Total)
			{
				if (primeLog.LoggChannel[m_intChannelIndex].ChannelType == enChanType.Digital)
				{
					if ( (CmdHostDigitalInfo.enDigApp)primeLog.LoggChannel[m_intChannelIndex].DigSensor.ApplicationInt == CmdHostDigitalInfo.enDigApp.Rain)
					{
						objLoggerData.MeasurementType = LoggingFunctionEnum.TotalRainfall;
						textMeasType.Text = resourceManager.GetString("srHeight");
					}
					else
					{
						objLoggerData.MeasurementType = LoggingFunctionEnum.TotalFlow;
						textMeasType.Text = resourceManager.GetString("srVolume");
					}
				}
				else
				{
                    objLoggerData.MeasurementType = LoggingFunctionEnum.TotalFlow;
					textMeasType.Text = resourceManager.GetString("srVolume");
				}
			}
			else
			{
				// Any other function measures the channel's own measurement type.
				objLoggerData.MeasurementType = intMeasType;
				textMeasType.Text = intMeasType.ToString();
			}
			// The units list depends on the measurement type, so it has to be rebuilt before a
			// unit is selected.
			PopulateUnitsBox((LoggingFunctionType)objLoggerData.MeasurementType);
			PopulateMeasIntBox();
			// A single unit is selected directly; otherwise the position of the stored unit is
			// looked up.
			if(comboUnits.Items.Count == 1)
				comboUnits.SelectedIndex = 0;
			else
			{
				comboUnits.SelectedIndex = objLoggerData.MeasurementUnits.GetPrimeLogdataUnitIndex(objLoggerData.MeasurementType);
			}

			Channel objLC = primeLog.LoggChannel[m_intChannelIndex];
			// Derived functions offer only the derived mode. An analogue level-below-ground
			// application is never treated as derived.
			if(objLC.ChannelType == enChanType.Digital)
				PopulateLoggingModeBox(objLC.DigSensor.Application.Derived((enLogFuncType)m_intLoggingFunctionIndex));
			else
				PopulateLoggingModeBox(objLC.AnaSensor.ApplicationInt != enAnaApp.LevelBGD ? objLC.AnaSensor.Application.Derived((enLogFuncType) m_intLoggingFunctionIndex) : false);

			comboInterval.SelectedIndex = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].MeasurementInterval;
			int iIndex = System.Convert.ToInt32(primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].LoggingMode);
			// A stored mode beyond the list falls back to position 0; with a derived function the
			// list has one entry, so a stored mode of 2 becomes 0.
			if (iIndex >= comboMode.Items.Count)
				comboMode.SelectedIndex = 0;
			else
				comboMode.SelectedIndex = iIndex;

			// Position 0 is selected when the event list is not empty.
			if(PopulateEventBox()>0)
				comboEvent.SelectedIndex = 0;
			// The modified serial model has no outputs to list.
			if(primeLog.LoggerType == enLoggerType.Prime2_PnA_ModifiedSerial)
				listOutputsAvail.Items.Clear();
			else
				PopulateOutputBox();
		}

		private void PopulateLoggingFuncBox(int a_intChannel)
		{
			int count;
			int index = 0;
			LoggingFunctionEnum intMeasType= primeLog.LoggChannel[m_intChannelIndex].MeasType;
			// The list size comes from the measurement type; analogue flow loses one entry, as the
			// comment below explains.
			int intArraySize = PLUtility.Instance.GetMaxLoggingFunction(intMeasType);
			// decrement count for analogue channel because user only has option of 
			// creating total flow, and not flow rate in either check bit setup or loggin function
			if(intMeasType == LoggingFunctionEnum.Flow && primeLog.LoggChannel[m_intChannelIndex].ChannelType == enChanType.Analogue)
				intArraySize--;
			string[] items = new string[intArraySize];

			for(count = 0; count < intArraySize; count++)
			{
				// List entries 1 and 2 are skipped. With a size of 5 the combo gets names 0, 3 and
				// 4, and index ends at 3, which is the count passed to setComboItems.
				if(count != 1 && count != 2)
					items[index++] = PLUtility.Instance.LoggFunctionName[count];
			}

			m_objCSUtil.setComboItems(index, items, comboLoggingFunction);
		}

		private void comboMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			JulianConversion objJulianConversion = new JulianConversion();

			// The combo position is cast to enLogFuncMode, so PopulateLoggingModeBox must list the
			// modes in enum order.
			primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].LoggingMode = ((enLogFuncMode)comboMode.SelectedIndex);
			if (comboMode.SelectedIndex == System.Convert.ToInt32(enLogFuncMode.StartStop))
			{
				LoggerData objLD = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex];
				dtpStartTime.Enabled = true;
				dtpEndTime.Enabled = true;
				// A start or end time of 0 means none has been set; the start becomes now and the
				// end now plus 86400 seconds, one day later.
				if (objLD.Start == 0)
				{
					objLD.Start = objJulianConversion.GetCurrentJulianTime();
				}
				if (objLD.End == 0)
				{
					objLD.End = objJulianConversion.GetCurrentJulianTime() + 60*60*24;
				}
				// Setting the pickers runs dtpStartEnd_ValueChanged, which may move a time in the
				// past forward and writes both times back to the logger.
				dtpEndTime.Value = objJulianConversion.JulianToDateTime(objLD.End);
				dtpStartTime.Value = objJulianConversion.JulianToDateTime(objLD.Start);
			}
			else
			{
				dtpStartTime.Enabled = false;
				dtpEndTime.Enabled = false;
				// Other modes park the pickers at their minimum and maximum dates, which the
				// ValueChanged handler treats as "no time" and hides.
				dtpStartTime.Value = dtpStartTime.MinDate;
				dtpEndTime.Value = dtpEndTime.MaxDate;
			}
			ShowReadingsDuration();
		}

		private void PopulateLoggingModeBox(bool a_bolDerived)
		{
			// The array holds the four normal modes; the derived case uses only its first slot.
			string[] items = new string[4];

			if(a_bolDerived == true)
			{
				items[0] = resourceManager.GetString("srDerived");
				m_objCSUtil.setComboItems(1, items, comboMode);
			}
			else
			{
				items[0] = resourceManager.GetString("srNoLogging");
				items[1] = resourceManager.GetString("srStartStop");
				items[2] = resourceManager.GetString("srStopWhenFull");
				items[3] = resourceManager.GetString("srCyclic");
				m_objCSUtil.setComboItems(4, items, comboMode);
			}
		}

		private void comboInterval_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			int iIndex;

			iIndex = comboInterval.SelectedIndex;
			// Interval position 0 means no interval. A real interval clears the phantom interval
			// and mode.
			primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].MeasurementInterval = iIndex;
			if (iIndex != 0)
			{
				primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].PhantomMeasurementInterval = 0;
				primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].PhantomLoggingMode = enLogFuncMode.NoLogging;
			}
			ShowReadingsDuration();
		}

		private void ShowReadingsDuration()
		{

			// Start/stop counts readings over the chosen time window; stop-when-full and cyclic
			// count how many readings fit in memory; any other mode shows nothing.
			if (comboMode.SelectedIndex == System.Convert.ToInt32(enLogFuncMode.StartStop))
			{
				ShowStartStopReadingsDuration();
			}
			else if (comboMode.SelectedIndex == System.Convert.ToInt32(enLogFuncMode.StopWhenFull) || comboMode.SelectedIndex == System.Convert.ToInt32(enLogFuncMode.Cyclic))
			{
				enLogFuncMode enFunc = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].LoggingMode;
				// For cyclic mode the memory calculation runs as if the mode were stop-when-full,
				// and the saved mode is put back straight afterwards.
				if(comboMode.SelectedIndex == System.Convert.ToInt32(enLogFuncMode.Cyclic))
					primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].LoggingMode = enLogFuncMode.StopWhenFull;
				ShowStopWhenFullReadingsDuration(false);
				if(comboMode.SelectedIndex == System.Convert.ToInt32(enLogFuncMode.Cyclic))
					primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].LoggingMode = enFunc;
			}
			else
			{
				textReadings.Text = textDuration.Text = "";
			}
			// Non-cyclic modes use the duration label stored in the form's resources; cyclic mode
			// shows the wraparound date label instead.
			if(comboMode.SelectedIndex != System.Convert.ToInt32(enLogFuncMode.Cyclic))
			{
				System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(ProgramForm));
				labelDuration.Text = rm.GetString("labelDuration.textbuffer");
			}
			else
			{
				labelDuration.Text = resourceManager.GetString("srDateOfWraparound");
			}
	
		}

		private void ShowStartStopReadingsDuration()
		{
			JulianConversion objJulianConversion = new JulianConversion();
			// With interval position 0 nothing is shown, which also keeps the division below from
			// using a zero interval.
			if ((dtpStartTime.Text.Length != 0) && (dtpEndTime.Text.Length != 0) && (comboInterval.SelectedIndex != 0))
			{
				long iDuration = System.Convert.ToInt64(objJulianConversion.DateTimeToJulSecs(dtpEndTime.Value) - objJulianConversion.DateTimeToJulSecs(dtpStartTime.Value));
				// Readings are the window in seconds divided by the interval: 86400 seconds at a
				// 900-second interval gives 96.
				long intReadings = System.Convert.ToInt64(iDuration / PLUtility.Instance.IndexToMeasInt(comboInterval.SelectedIndex));
				textReadings.Text = String.Format("{0,2}", intReadings);
				// The end shown is the start time plus the window.
				textDuration.Text = dtpStartTime.Value.AddSeconds(iDuration).ToString();
			}
			else
				textReadings.Text = textDuration.Text = "";
		}

		private void ShowStopWhenFullReadingsDuration(bool bForceCyclicTime)
		{
			if (comboInterval.SelectedIndex != 0)
			{
				int intReadings;
				// The number of readings comes from the logger's memory calculation for this
				// channel and function.
				intReadings = (int)primeLog.CalcStopWhenFullMemory(m_intChannelIndex, m_intLoggingFunctionIndex, bForceCyclicTime);

				// The time until memory is full is readings times interval, counted from now: 1000
				// readings at 60 seconds gives now plus 60000 seconds.
				ulong iDuration = System.Convert.ToUInt64(intReadings * PLUtility.Instance.IndexToMeasInt(comboInterval.SelectedIndex));
				textReadings.Text = String.Format("{0,2}", intReadings);
				textDuration.Text = System.DateTime.Now.AddSeconds(iDuration).ToString();
				return;
			}
			else
				textReadings.Text = textDuration.Text = "";
		}

		private void PopulateMeasIntBox()
		{
			int count, iMaxItems;
			string[] items;

			iMaxItems = PLUtility.Instance.MeasureInterval.Length;
			items = new string [iMaxItems];

			// The combo position is the interval index that the logger data stores.
			for (count = 0; count < iMaxItems; count++)
				items[count] = PLUtility.Instance.MeasureInterval[count].Text;

			m_objCSUtil.setComboItems(count, items, comboInterval);
		}

		private void comboUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo position indexes the convertible-units list for the measurement type.
			// PopulateUnitsBox lists the same units in the same order, so the two must stay in
			// step.
			primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].MeasurementUnits = DataUnitsType.GetConvertableUnits(
				primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].MeasurementType, 
				(DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].MeasurementType))[comboUnits.SelectedIndex];
			// Analogue fields and event thresholds are shown in user units, so they are shown
			// again after the unit changes.
			if (primeLog.LoggChannel[m_intChannelIndex].ChannelType == enChanType.Analogue)
				PopulateSensorFields(comboSensorType.SelectedIndex);

			if((comboEvent.Enabled) && m_intEventIndex != -1)
				UpdateEventThresholds(primeLog.LoggChannel[m_intChannelIndex], primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex]);

			// On the total function the flow meter panel also follows the new unit.
			if( m_intLoggingFunctionIndex == (int)enLogFuncType.Total )
				m_objFlowMeter.UpdateFlowTotalIndexUnits( primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].MeasurementUnits );

		}

		private void PopulateUnitsBox(LoggingFunctionType a_intMeasType)
		{

			// Descriptions of every unit the measurement type can be converted to.
			string[] items = DalleRex.CommonData.DataUnitsType.GetConvertableUnitsDescriptionList((DalleRex.CommonData.LoggingFunctionEnum)a_intMeasType, true);
			m_objCSUtil.setComboItems(items.Length, items, comboUnits);
		}

		#endregion

		#region Events Pane

		private void comboEvent_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			enEventType enEvent;
			// The deadband fields are enabled again here; EventTypeChanged disables them again
			// where the event type calls for it.
			labelDeadband.Enabled = textDeadband.Enabled = lblDeadbandUnits.Enabled = true;
			m_intEventIndex = comboEvent.SelectedIndex;
			// An empty selection leaves everything else as it was.
			if( m_intEventIndex == -1 )
				return;
		
			enEvent = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].EventType;

			// Analogue channels cannot use the time-active event; an event that holds it is turned
			// into a greater-than event.
			if (primeLog.LoggChannel[m_intChannelIndex].ChannelType == enChanType.Analogue)
			{
				radioVolActive.Enabled = false;
				if (enEvent == enEventType.EventTimeActiveGreaterThan)
					primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].EventType = enEventType.EventGreaterThan;
			}
			else			
			{
				radioVolActive.Enabled = comboEvent.Enabled;
			}

			// At position 0 the active level and the inside-threshold option are unavailable.
			if (comboEvent.Enabled)
			{
				comboDigOutActive.Enabled = radioInThresh.Enabled = (m_intEventIndex != 0);
			}

			PopulateActiveBox();
			// The active level is read from the output named by the combo text: low at position 0,
			// high at position 1.
			if (comboDigOutActive.Enabled)
			{
				int iActiveIndex = PLUtility.Instance.DigitalOutputToIndex(comboEvent.Text);
				comboDigOutActive.SelectedIndex = primeLog.DigOutput[iActiveIndex].ActiveHigh ? 1 : 0;
			}

			enEvent = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].EventType;
			EventTypeChanged(enEvent);
			// Checking a radio runs its handler, which calls EventTypeChanged again with the same
			// type.
			switch(enEvent)
			{
				case enEventType.EventNotSet:
					radioNotSet.Checked = true;
					break;
				case enEventType.EventGreaterThan:
					radioGrtThres.Checked = true;
					break;
				case enEventType.EventLessThan:
					radioLssThresh.Checked = true;
					break;
				case enEventType.EventOut:
					radioOutThresh.Checked = true;
					break;
				case enEventType.EventIn:
					radioInThresh.Checked = true;
					break;
				case enEventType.EventTimeActiveGreaterThan:
					radioVolActive.Checked = true;
					break;
			}
			// An alarm value of 1 means ticked; any other value means unticked.
			chkAlarm.Checked = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].Alarm == 1;
		}

		private void comboDigOutActive_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int iEventIndex = PLUtility.Instance.DigitalOutputToIndex(comboEvent.Text) ;

			// Position 0 means active low; any other position means active high.
			primeLog.DigOutput[iEventIndex].ActiveHigh = comboDigOutActive.SelectedIndex != 0;
		}

		private void radioNotSet_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the radio that becomes checked updates the event; the one being unchecked does
			// nothing.
			if(radioNotSet.Checked)
				EventTypeChanged(enEventType.EventNotSet);
		}

		private void radioGrtThres_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioGrtThres.Checked)
				EventTypeChanged(enEventType.EventGreaterThan);
		}

		private void radioLssThresh_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioLssThresh.Checked)
				EventTypeChanged(enEventType.EventLessThan);
		}

		private void radioOutThresh_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioOutThresh.Checked)
				EventTypeChanged(enEventType.EventOut);
		}

		private void radioInThresh_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioInThresh.Checked)
				EventTypeChanged(enEventType.EventIn);
		}

		private void radioVolActive_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioVolActive.Checked)
				EventTypeChanged(enEventType.EventTimeActiveGreaterThan);
			// The threshold units label is visible only for the time-active event.
			lblThresholdUnits.Visible = radioVolActive.Checked;
		}

		private void EventTypeChanged(enEventType a_enEventType)
		{
			Channel objChannel = primeLog.LoggChannel[m_intChannelIndex];
			Event objLE = objChannel.m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex];
			// The new type is stored first, because the threshold and deadband displays below
			// depend on it.
			objLE.EventType = a_enEventType;

			UpdateEventThresholds(objChannel, objLE);
			UpdateDeadBand(objChannel, objLE);
			switch(a_enEventType)
			{
				case enEventType.EventNotSet:
					// An event that is not set gets a CVR of 0, its fields are cleared and
					// disabled, and its output is released.
					objLE.cvr = 0;
					textHighThresh.Text = "";
					textLowThresh.Text = "";
					textDeadband.Text = "";
					textVolThres.Text = "";
					textHighThresh.Enabled = textLowThresh.Enabled = textDeadband.Enabled = textVolThres.Enabled = false;
					UpdateOutputList(true);
					break;
				case enEventType.EventGreaterThan:
					// Threshold events take the CVR of the logging function being edited and claim
					// the selected output.
					objLE.cvr = (byte)objChannel.GetLoggingFuncCVR(m_intLoggingFunctionIndex);
					textHighThresh.Enabled = true;
					textLowThresh.Text = "";
					textVolThres.Text = "";
					textLowThresh.Enabled = textVolThres.Enabled = false;
					textDeadband.Enabled = true;
					UpdateOutputList(false);
					break;
				case enEventType.EventLessThan:
					objLE.cvr = (byte)objChannel.GetLoggingFuncCVR(m_intLoggingFunctionIndex);
					textHighThresh.Text = "";
					textVolThres.Text = "";
					textHighThresh.Enabled = textVolThres.Enabled = false;
					textLowThresh.Enabled = true;
					textDeadband.Enabled = true;
					UpdateOutputList(false);
					break;
				case enEventType.EventOut:
					objLE.cvr = (byte)objChannel.GetLoggingFuncCVR(m_intLoggingFunctionIndex);
					textLowThresh.Enabled = textHighThresh.Enabled = true;
					textDeadband.Enabled = true;
					textVolThres.Text = "";
					textVolThres.Enabled = false;
					UpdateOutputList(false);
					break;
				case enEventType.EventIn:
					objLE.cvr = (byte)objChannel.GetLoggingFuncCVR(m_intLoggingFunctionIndex);
					textLowThresh.Enabled = textHighThresh.Enabled = true;
					textDeadband.Enabled = true;
					textVolThres.Text = "";
					textVolThres.Enabled = false;
					UpdateOutputList(false);
					break;
				case enEventType.EventTimeActiveGreaterThan:
					objLE.cvr = (byte)objChannel.GetLoggingFuncCVR(m_intLoggingFunctionIndex);
					textDeadband.Text = textLowThresh.Text = textHighThresh.Text = "";
					textDeadband.Enabled = textLowThresh.Enabled = textHighThresh.Enabled = false;
					// The time-active event uses only the volume threshold, shown as a whole
					// number.
					textVolThres.Text = objLE.VolumeThreshold.ToString("D");
					textVolThres.Enabled = true;
					UpdateOutputList(false);
					break;
				case enEventType.EventPumps1AndAlarm:
				case enEventType.EventPumps2AndAlarm:
				case enEventType.EventPumps3AndAlarm:
					// Pump events have no fields to edit and release their output. Their CVR is
					// left as it is; PopulateCVRAndEventType sets it.
					textDeadband.Text = textLowThresh.Text = textHighThresh.Text = textVolThres.Text = "";
					textDeadband.Enabled = textLowThresh.Enabled = textHighThresh.Enabled = textVolThres.Enabled = false;
					UpdateOutputList(true);
					break;
			}
		}

		private void UpdateEventThresholds(Channel a_objChannel, Event a_objEvent)
		{
			DataUnitsType primeLogUnits = new DataUnitsType();
			LoggingFunctionEnum funcType = LoggingFunctionEnum.Nil;
			a_objChannel.GetUserUnits(ref funcType, ref primeLogUnits);
			// All three unit labels show the channel's user units.
			lblLoThresholdUnits.Text = lblHiThresholdUnits.Text = lblDeadbandUnits.Text = primeLogUnits.ShortDescription;
			switch(a_objEvent.EventType)
			{
				case enEventType.EventGreaterThan:
					// Thresholds are stored in base units and shown in user units with two
					// decimals; a value of 1500 shows as 1.50 when the user unit is a thousand
					// times the base unit.
					textHighThresh.Text = ((float)DataUnitsType.ConvertUnits((double)a_objEvent.HighThreshold, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(funcType), (DataUnitsEnum)primeLogUnits)).ToString("F2");
					break;
				case enEventType.EventLessThan:
					textLowThresh.Text = ((float)DataUnitsType.ConvertUnits((double)a_objEvent.LowThreshold, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(funcType), (DataUnitsEnum)primeLogUnits)).ToString("F2");
					break;
				case enEventType.EventOut:
					textHighThresh.Text = ((float)DataUnitsType.ConvertUnits((double)a_objEvent.HighThreshold, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(funcType), (DataUnitsEnum)primeLogUnits)).ToString("F2");
					textLowThresh.Text = ((float)DataUnitsType.ConvertUnits((double)a_objEvent.LowThreshold, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(funcType), (DataUnitsEnum)primeLogUnits)).ToString("F2");
					break;
				case enEventType.EventIn:
					textHighThresh.Text = ((float)DataUnitsType.ConvertUnits((double)a_objEvent.HighThreshold, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(funcType), (DataUnitsEnum)primeLogUnits)).ToString("F2");
					textLowThresh.Text = ((float)DataUnitsType.ConvertUnits((double)a_objEvent.LowThreshold, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(funcType), (DataUnitsEnum)primeLogUnits)).ToString("F2");
					break;
			}
		}

		private void UpdateDeadBand(Channel a_objChannel, Event a_objEvent)
		{
			DataUnitsType primeLogUnits = new DataUnitsType();
			LoggingFunctionEnum funcType = LoggingFunctionEnum.Nil;
			a_objChannel.GetUserUnits(ref funcType, ref primeLogUnits);
			// An event that is not set leaves the deadband box as it is.
			if (a_objEvent.EventType !=enEventType.EventNotSet)
			{
				textDeadband.Text = ((float)DataUnitsType.ConvertUnits((double)a_objEvent.DeadBand, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(funcType), (DataUnitsEnum)primeLogUnits)).ToString("F2");
			}
		}
		
		private void textHighThresh_Update(object sender, CancelEventArgs e)
		{

			LoggingFunctionEnum anyLogFuncType = LoggingFunctionEnum.Nil;
			DataUnitsType primeLogUnits = new DataUnitsType();
			Channel objChannel = primeLog.LoggChannel[m_intChannelIndex];

			objChannel.GetUserUnits(ref anyLogFuncType, ref primeLogUnits);

			if (textHighThresh.Text != "")
			{
				double resultDouble;
				try
				{
					// Text that does not parse counts as 0 and is written back as 0.00, then
					// converted from user units to base units and stored.
					resultDouble = System.Convert.ToDouble(textHighThresh.Text);
				}
				catch
				{
					resultDouble = 0;
				}
				textHighThresh.Text = resultDouble.ToString("F2");
				resultDouble = DataUnitsType.ConvertUnits(resultDouble, (DataUnitsEnum)primeLogUnits, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
				objChannel.m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].HighThreshold = (float)resultDouble;
			}
		}

		private void textLowThresh_Update(object sender, CancelEventArgs e)
		{

			LoggingFunctionEnum anyLogFuncType = LoggingFunctionEnum.Nil;
			DataUnitsType primeLogUnits = new DataUnitsType();
			Channel objChannel = primeLog.LoggChannel[m_intChannelIndex];

			objChannel.GetUserUnits(ref anyLogFuncType, ref primeLogUnits);

			if (textLowThresh.Text != "")
			{
				double resultDouble;
				try
				{
					// Same parsing and conversion as for the high threshold, stored as the low
					// threshold.
					resultDouble = System.Convert.ToDouble(textLowThresh.Text);
				}
				catch
				{
					resultDouble = 0;
				}
				textLowThresh.Text = resultDouble.ToString("F2");
		
				resultDouble = DalleRex.CommonData.DataUnitsType.ConvertUnits(resultDouble, (DalleRex.CommonData.DataUnitsEnum)primeLogUnits, (DalleRex.CommonData.DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
				objChannel.m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].LowThreshold = (float)resultDouble;
			}
		}

		private void textDeadband_Update(object sender, CancelEventArgs e)
		{

			LoggingFunctionEnum anyLogFuncType = LoggingFunctionEnum.Nil;
			DataUnitsType primeLogUnits = new DataUnitsType();
			Channel objChannel = primeLog.LoggChannel[m_intChannelIndex];

			objChannel.GetUserUnits(ref anyLogFuncType, ref primeLogUnits);

			if (textDeadband.Text != "")
			{
				double resultDouble;
				try
				{
					// Same parsing and conversion, stored as the deadband.
					resultDouble = System.Convert.ToDouble(textDeadband.Text);
				}
				catch
				{
					resultDouble = 0;
				}
				textDeadband.Text = resultDouble.ToString("F2");
		
				resultDouble = DalleRex.CommonData.DataUnitsType.ConvertUnits(resultDouble, (DalleRex.CommonData.DataUnitsEnum)primeLogUnits, (DalleRex.CommonData.DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType));
				objChannel.m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].DeadBand = (float)resultDouble;
			}
		}

		private void textVolThres_TextChanged(object sender, CancelEventArgs e)
		{
			if (textVolThres.Text != "")
			{
				Channel objChannel = primeLog.LoggChannel[m_intChannelIndex];

				int resultInt;
				try
				{
					// The volume threshold is a whole number; text that does not parse counts as
					// 0.
					resultInt = System.Convert.ToInt32(textVolThres.Text);
				}
				catch
				{
					resultInt = 0;
				}
				// A negative value shows a message and keeps focus; any other value is stored as
				// an unsigned number.
				if(resultInt < 0)
				{
					MessageBox.Show(this, resourceManager.GetString("srVolumeThreshold"), resourceManager.GetString("srVolumeThresholdError"), MessageBoxButtons.OK);
					e.Cancel = true;
				}
				else
					objChannel.m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].VolumeThreshold = System.Convert.ToUInt32(resultInt);
			}
		}

		int PopulateEventBox()
		{
			int count = 0;
			int index = 0;
			// The array size is the event count given by enEventNum.EventThree.
			string[] items = new string[System.Convert.ToInt32(enEventNum.EventThree)];

			Channel objChannel = primeLog.LoggChannel[m_intChannelIndex];
			// The radios and alarm box are first set from the event currently selected, before the
			// list itself is rebuilt.
			enEventType enEvent = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].EventType;
			EventTypeChanged(enEvent);
			switch(enEvent)
			{
				case enEventType.EventNotSet:
					radioNotSet.Checked = true;
					break;
				case enEventType.EventGreaterThan:
					radioGrtThres.Checked = true;
					break;
				case enEventType.EventLessThan:
					radioLssThresh.Checked = true;
					break;
				case enEventType.EventOut:
					radioOutThresh.Checked = true;
					break;
				case enEventType.EventIn:
					radioInThresh.Checked = true;
					break;
				case enEventType.EventTimeActiveGreaterThan:
					radioVolActive.Checked = true;
					break;
			}
			chkAlarm.Checked = primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].Alarm == 1;

			// Digital channels can have their event fixed by their application; analogue channels
			// always get the event controls enabled.
			if(objChannel.ChannelType == enChanType.Digital)
			{
				PopulateCVRAndEventType(ref objChannel);
			}
			else
				EnableEventControls(true);
			// The internal entry is offered only while the first logging function is selected.
			if(comboLoggingFunction.SelectedIndex == comboLoggingFunction.FindString(PLUtility.Instance.LoggFunctionName[0]))
			{
				items[index++] = resourceManager.GetString("srInternal");
			}
			if(primeLog.LoggerType != enLoggerType.Prime2_PnA_ModifiedSerial)
			{
				for(count = 0; count < System.Convert.ToInt32(enEventNum.EventThree); count++)
				{
					// Outputs already used by this function's events are listed, so that the
					// current event's own output can still be selected.
					int iDigOut = objChannel.m_objLoggerData[m_intLoggingFunctionIndex].mEvent[count].Output;
					if(iDigOut != (int)enDigOut.eDigOutNone)
						items[index++] = PLUtility.Instance.DigitalOutput[iDigOut];
				}
				int start;
				int end;
				// Channels after the first analogue channel use outputs eDigOut2 up to eDigOut4,
				// not including eDigOut4; the others use eDigOut0 up to eDigOut2, not including
				// eDigOut2.
				if (m_intChannelIndex > System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1))
				{
					start = System.Convert.ToInt32(enDigOut.eDigOut2);
					end = System.Convert.ToInt32(enDigOut.eDigOut4);
				}
				else
				{
					start = System.Convert.ToInt32(enDigOut.eDigOut0);
					end = System.Convert.ToInt32(enDigOut.eDigOut2);
				}
				for(count = start; count < end; count++)
				{
					if(primeLog.DigOutput[count].OutputAvailable)
						items[index++] = PLUtility.Instance.DigitalOutput[count];
				}
			}

			// With nothing to list, the event controls are disabled. The count is returned so the
			// caller knows whether there is an entry to select.
			if (index > 0)
			{
				m_objCSUtil.setComboItems(index, items, comboEvent);
			}
			else
				EnableEventControls(false);
			
			return index;
		}

		private void PopulateCVRAndEventType(ref Channel a_objChannel)
		{
			// Only the primary function's first event is adjusted.
			Event objLE = a_objChannel.m_objLoggerData[System.Convert.ToInt32(enLogFuncType.Primary)].mEvent[System.Convert.ToInt32(enEventNum.EventZero)];
			CmdHostDigitalInfo.enDigApp objDigitalApp = a_objChannel.DigSensor.ApplicationInt;
			switch(objDigitalApp)
			{
				// Rain channels get a fixed pump-1 event on the Derived2 CVR, and their event
				// controls are locked.
				case CmdHostDigitalInfo.enDigApp.Rain:
					EnableEventControls(false);
					objLE.cvr = (byte)PLUtility.Instance.ChannelToCVR((enChanNum)m_intChannelIndex, enLogFuncType.Derived2);
					objLE.EventType = enEventType.EventPumps1AndAlarm;
					break;
				// Pump and overflow channels get a fixed pump-3 event on the Derived2 CVR.
				case CmdHostDigitalInfo.enDigApp.Pump:
				case CmdHostDigitalInfo.enDigApp.Overflow:
					EnableEventControls(false);
					objLE.cvr = (byte)PLUtility.Instance.ChannelToCVR((enChanNum)m_intChannelIndex, enLogFuncType.Derived2);
					objLE.EventType = enEventType.EventPumps3AndAlarm;
					break;
				default:
					EnableEventControls(true);
					// Other applications get their controls back, and a pump-1 or pump-2 event
					// left over from an earlier application is reset to not set.
					if(objLE.EventType == enEventType.EventPumps2AndAlarm || objLE.EventType == enEventType.EventPumps1AndAlarm)
						objLE.EventType = enEventType.EventNotSet;
					break;
			}
		}

		private void EnableEventControls(bool a_bolEnable)
		{
			comboEvent.Enabled = comboDigOutActive.Enabled = a_bolEnable;
			radioNotSet.Enabled = a_bolEnable;
			radioGrtThres.Enabled = a_bolEnable;
			radioLssThresh.Enabled = a_bolEnable;
			radioOutThresh.Enabled = a_bolEnable;
			radioInThresh.Enabled = a_bolEnable;
			radioVolActive.Enabled = a_bolEnable;
			textHighThresh.Enabled = a_bolEnable;
			textLowThresh.Enabled = a_bolEnable;
			textDeadband.Enabled = a_bolEnable;
			textVolThres.Enabled = a_bolEnable;
			// Disabling also clears every threshold box.
			if(!a_bolEnable)
			{
				textHighThresh.Text = "";
				textLowThresh.Text = "";
				textDeadband.Text = "";
				textVolThres.Text = "";
			}
			chkAlarm.Enabled = a_bolEnable;
		}

		private void PopulateOutputBox()
		{
			int iIndex;
			int iCount;

			string[] items = new string[System.Convert.ToInt32(enDigOut.eDigOut4)];
			
			iCount = 0;
			// Lists the outputs from 0 up to eDigOut4, not including eDigOut4, that are still
			// marked available.
			for (iIndex = 0; iIndex < System.Convert.ToInt32(enDigOut.eDigOut4); iIndex++)
			{
				if(primeLog.DigOutput[iIndex].OutputAvailable)
					items[iCount++] = PLUtility.Instance.DigitalOutput[iIndex];
			}
			m_objCSUtil.SetListItems(iCount, items, listOutputsAvail);
		}

		private void PopulateActiveBox()
		{
			string[] items = new string[2];

			// The order must match comboDigOutActive_SelectedIndexChanged: position 0 is low and
			// position 1 is high.
			items[0] = resourceManager.GetString("srLow");
			items[1] = resourceManager.GetString("srHigh");
			m_objCSUtil.setComboItems(2, items, comboDigOutActive);
		}

		private void UpdateOutputList()
		{
			byte bitArray;
			byte bit;
			int intLoggerIndex;

			intLoggerIndex = (int)primeLog.LoggerType; // since the index is based on the enum LoggerType
			bitArray = PLUtility.Instance.LoggerType[intLoggerIndex].OutputConfig;

			// Each bit of the model's output mask, lowest first, marks one output as available; a
			// mask of 0101 in binary makes outputs 0 and 2 available.
			bit = 1;
			for(int i = 0 ; i < (int)enDigOut.eDigOut4 ; i++)
			{
				primeLog.DigOutput[i].OutputAvailable = System.Convert.ToBoolean(bitArray & bit);
				bit<<=1;
			}

			/* Run through events and update output list with the used events */
			for(int i = 0 ; i <= System.Convert.ToInt32(enChanNum.PrimePlusAnaOn2) ; i++)
			{
				// Every output named by an event on the channels up to the second analogue
				// channel, on functions 0 to 3, is then marked as taken.
				for(int j = 0 ; j <= 3 ; j++)
				{
					for(int k = 0 ; k < System.Convert.ToInt32(enEventNum.EventThree) ; k++)
					{
						int iDigOut = primeLog.LoggChannel[i].m_objLoggerData[j].mEvent[k].Output;
						if(iDigOut != System.Convert.ToInt32(enDigOut.eDigOutNone))
						{
							primeLog.DigOutput[iDigOut].OutputAvailable = false;
						}
					}
				}
			}

			if(primeLog.LoggerType == enLoggerType.Prime2_PnA_ModifiedSerial)
				listOutputsAvail.Items.Clear();
			else
				PopulateOutputBox();
		}

		private void UpdateOutputList(bool a_bolAvail)
		{
			// Position 0 is skipped; for other positions the output is found from the combo text.
			if (m_intEventIndex > 0)
			{
				int iDigOut;
				iDigOut = PLUtility.Instance.DigitalOutputToIndex(comboEvent.Text);
				primeLog.DigOutput[iDigOut].OutputAvailable = a_bolAvail;
				// Releasing frees the output and clears the event's output; claiming marks the
				// output taken and records it on the event.
				if (a_bolAvail)
					primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].Output = (int)enDigOut.eDigOutNone;
				else
					primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].Output = iDigOut;

				if(primeLog.LoggerType == enLoggerType.Prime2_PnA_ModifiedSerial)
					listOutputsAvail.Items.Clear();
				else
					PopulateOutputBox();
			}
		}

		#endregion

		#region Time and Duration Pane
		private void dtpStartEnd_ValueChanged(object sender, EventArgs e)
		{
			JulianConversion objJulianConversion = new JulianConversion();
			if( sender == dtpEndTime )
			{
				// An end at the picker's maximum date means there is no end time, so the picker is
				// hidden.
				if( dtpEndTime.Value < dtpEndTime.MaxDate)
				{
					lblEnd.Visible = dtpEndTime.Visible = true;
					// An end in the past is moved to now plus 1441 minutes, a day and a minute
					// ahead. Setting Value runs this handler again with the new time.
					if( dtpEndTime.Value < DateTime.Now)
					{
						dtpEndTime.Value = DateTime.Now + TimeSpan.FromMinutes(1440 + 1);
					}
					// The end is stored in the logger as Julian seconds, and the readings and
					// duration are worked out again.
					primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].End = (uint)objJulianConversion.DateTimeToJulSecs(dtpEndTime.Value);
					ShowReadingsDuration();
				}
				else
				{
					lblEnd.Visible = dtpEndTime.Visible = false;
				}
			}
			else
			{
				// A start at the picker's minimum date means there is no start time, and a start
				// in the past is moved to a minute from now.
				if( dtpStartTime.Value > dtpStartTime.MinDate)
				{
					lblStart.Visible = dtpStartTime.Visible = true;
					if( dtpStartTime.Value < DateTime.Now)
					{
                        dtpStartTime.Value = DateTime.Now + TimeSpan.FromMinutes(1);
					}
					primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].Start = (uint)objJulianConversion.DateTimeToJulSecs(dtpStartTime.Value);
					ShowReadingsDuration();
				}
				else
				{
					lblStart.Visible = dtpStartTime.Visible = false;
				}
			}
		}
		#endregion

		#region Other fields

		private void checkBoxEvents_CheckedChanged(object sender, System.EventArgs e)
		{
			// The flow meter's event setting is updated only when the selected application's name
			// is the first digital application.
			if(PLUtility.Instance.IndexToApplicationName((enChanType)primeLog.LoggChannel[m_intChannelIndex].ChannelType, comboApplication.SelectedIndex) == PLUtility.Instance.DigitalApplication[0])
				m_objFlowMeter.ShowEvents = checkBoxEvents.Checked;

			ShowEvents(checkBoxEvents.Checked);
			// The alarm box is shown only when events are ticked and the model has a modem.
			if(checkBoxEvents.Checked && LoggerTypeModem())
				chkAlarm.Visible = true;
			else
				chkAlarm.Visible = false;
		}

		private void ShowEvents(bool a_bolShow)
		{
			// Sets the visibility of every event control with one flag.
			labelEvent.Visible = comboEvent.Visible = labelDigOutActive.Visible = comboDigOutActive.Visible = a_bolShow;
			radioNotSet.Visible = radioGrtThres.Visible = radioLssThresh.Visible = radioOutThresh.Visible = radioInThresh.Visible = a_bolShow;
			radioVolActive.Visible = labelOutputsAvail.Visible = listOutputsAvail.Visible = a_bolShow;
			labelHighThresh.Visible = textHighThresh.Visible = labelLowThresh.Visible = a_bolShow;
			labelDeadband.Visible = textDeadband.Visible = textLowThresh.Visible = a_bolShow;	
			labelVolThres.Visible = textVolThres.Visible = lblHiThresholdUnits.Visible = a_bolShow;
			lblLoThresholdUnits.Visible = lblDeadbandUnits.Visible = a_bolShow;	
		}

		#endregion

		#region Checking correct values

		bool LoggerTypeModem()
		{
			// These five models count as modem models; this decides the phone fields, the modem
			// type and the phone number check.
			if( primeLog.LoggerType == enLoggerType.Prime2_PnA_2_PlsOnModem || primeLog.LoggerType == enLoggerType.Prime2_PnA_0_PlsOnModem || 
				primeLog.LoggerType == enLoggerType.Prime2_PnA_3_Modem || primeLog.LoggerType == enLoggerType.Prime2_PnA_1_PlsOnModem || primeLog.LoggerType == enLoggerType.Prime2_PnA_2_Portable)
				return true;
			else
				return false;
		}

		bool SanityCheckValues()
		{
			bool blnContinue = false;
			
			// The checks run in order and stop at the first failure, so later checks show no
			// dialog.
			if( CheckStartEndTimes() && 
				CheckLoggerPhoneNumbers() &&
				CheckLoggingAndEvents() )
			{
				// Only one trailing space is removed, so "Site A  " is left as "Site A ".
				if(primeLog.SiteName.EndsWith(" "))
				{
					primeLog.SiteName = primeLog.SiteName.Remove(primeLog.SiteName.Length - 1, 1);
					blnContinue = true;
				}
				else
					blnContinue = true;
			}
			return blnContinue;
		}

		bool CheckStartEndTimes()
		{
			bool blnContinue = true;
			for (int i = 0; i < primeLog.LoggChannel.Length; i++)
			{
				for (int j = 0; j < primeLog.LoggChannel[i].m_objLoggerData.Length; j++)
				{
					// Start later than end is an error only for functions in start/stop mode; the
					// message names the channel and the logging function.
					if (primeLog.LoggChannel[i].m_objLoggerData[j].Start > primeLog.LoggChannel[i].m_objLoggerData[j].End)
					{
						if (primeLog.LoggChannel[i].m_objLoggerData[j].LoggingMode == enLogFuncMode.StartStop)
						{
							MessageBox.Show(this, String.Format("{0}\n Channel: {1}\n Logging Function: {2}", resourceManager.GetString("srStartTimemustbelessthanEndTime"), DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[System.Convert.ToInt32(primeLog.LoggChannel[i].ChannelNum)], DalleRex.PrimeLogControl.PLUtility.Instance.LoggFunctionName[System.Convert.ToInt32(primeLog.LoggChannel[i].m_objLoggerData[j].LoggingFunctionType)]), resourceManager.GetString("srError"),
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							blnContinue = false;
							break;
						}
					}
				}
				
			}
			return blnContinue;
		}

		bool CheckLoggerPhoneNumbers()
		{
			bool blnContinue = true;
			// A modem model programmed over serial must be given its phone number.
			if(m_enCommsSettings == enCommsSettings.Serial && LoggerTypeModem() && txtPhoneNumber.Text == "")
			{
				MessageBox.Show(this, String.Format("{0}", resourceManager.GetString("srNoPhoneNumberEnteredForLogger")), resourceManager.GetString("srError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				blnContinue = false;
			}
			return blnContinue;
		}

		bool CheckLoggingAndEvents()
		{
			bool blnContinue = true;
            bool blnDerived = false;
            bool blnNoLogging = true;
			for (int i = 0; i < primeLog.LoggChannel.Length; i++)
			{
				if(primeLog.LoggChannel[i].ChannelAvailable)
				{
					Channel objChannel = primeLog.LoggChannel[i];
                    for (int intIndex = 0; intIndex < objChannel.m_objLoggerData.Length; intIndex++)
					{
						LoggerData objLoggerData = objChannel.m_objLoggerData[intIndex];
                        // Logging counts as set when a primary function (index 0) logs with a
                        // non-zero interval, or when any function is derived.
                        if( (intIndex == 0 && objLoggerData.LoggingMode != enLogFuncMode.NoLogging && objLoggerData.MeasurementInterval != 0) || objChannel.Derived(objLoggerData.LoggingFunctionType))
                        {
                            blnNoLogging = false;
                        }
						for (int intEvent = 0; intEvent < objLoggerData.mEvent.Length; intEvent++)
						{
							Event eEvent = objLoggerData.mEvent[intEvent];
                            // Channels without a digital sensor are treated as not derived.
                            if (objChannel.DigSensor != null)
                            {
                                blnDerived = objChannel.DigSensor.Application.Derived(objLoggerData.LoggingFunctionType);
                            }
							if(blnDerived == false)
							{
								if(eEvent.EventType != enEventType.EventNotSet)
								{
									// An event on a function that does not log asks for
									// confirmation; No stops programming.
									if(objLoggerData.LoggingMode == enLogFuncMode.NoLogging)
									{
										if(MessageBox.Show(this, resourceManager.GetString("srNoLoggingModeSelected"), resourceManager.GetString("srError"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
										{
											blnContinue = false;
											break;
										}
									}
									else if(objLoggerData.MeasurementInterval == 0)
									{
										MessageBox.Show(this,  String.Format("{0} Channel: {1}\nLogging Function: {2}\n{3}", resourceManager.GetString("srNoIntervalSet"), DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[System.Convert.ToInt32(objChannel.ChannelNum)], DalleRex.PrimeLogControl.PLUtility.Instance.LoggFunctionName[System.Convert.ToInt32(objLoggerData.LoggingFunctionType)], resourceManager.GetString("srEventLoggingEnabled")), resourceManager.GetString("srError"), 
											MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
										blnContinue = false;
										break;
									}
								}
								if(eEvent.EventType == enEventType.EventOut)
								{
									// An out-of-band event needs low below high and a deadband of
									// at most half the gap: with low 10 and high 20, a deadband of
									// 6 is rejected and 5 is accepted.
									if( (eEvent.LowThreshold > eEvent.HighThreshold) ||
										(eEvent.HighThreshold < eEvent.LowThreshold) ||
										(eEvent.HighThreshold == eEvent.LowThreshold) ||
										(eEvent.DeadBand > ((eEvent.HighThreshold - eEvent.LowThreshold)/2) ) )
									{
										MessageBox.Show(this, String.Format("{0} Channel: {1}\nLogging Function: {2}", resourceManager.GetString("srThresholdError"), DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[System.Convert.ToInt32(objChannel.ChannelNum)], DalleRex.PrimeLogControl.PLUtility.Instance.LoggFunctionName[System.Convert.ToInt32(objLoggerData.LoggingFunctionType)]), resourceManager.GetString("srError"), 
											MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
										blnContinue = false;
										break;
									}
								}
							}
							blnDerived = false;
						}
					}
				}
			}
            // When no function logs at all, the user must confirm before programming goes ahead.
            if (blnNoLogging)
            {
                if (MessageBox.Show(this, resourceManager.GetString("srNoLoggingModeSelected"), resourceManager.GetString("srError"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                    blnContinue = false;
            }
			return blnContinue;
		}

		private void checkAutoZero_CheckedChanged(object sender, System.EventArgs e)
		{
			// The first analogue channel uses flag 1; any other channel uses flag 2.
			if(m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1))
				m_bolAutoZero1 = checkAutoZero.Checked;
			else
				m_bolAutoZero2 = checkAutoZero.Checked;
		}

		private void keyFPValidate(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// A key press that follows a handled copy or paste shortcut is swallowed once, and the
			// flag is cleared.
			if (controlEntered)
			{
				controlEntered = false;
				e.Handled = true;
				return;
			}

			System.Windows.Forms.TextBox objTextBox = (System.Windows.Forms.TextBox)sender;
			// The validator's answer becomes Handled, and a true value stops the character from
			// being typed.
			e.Handled = DalleRex.CommonLib.PWKeyPress.Validate(objTextBox, e.KeyChar);
		}

		private void keyFPPosValidate(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Same check as keyFPValidate, without the copy and paste flag.
			System.Windows.Forms.TextBox objTextBox = (System.Windows.Forms.TextBox)sender;
			e.Handled = DalleRex.CommonLib.PWKeyPress.Validate(objTextBox, e.KeyChar);
		}

		private void keyIntValidate(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Same check as keyFPValidate, without the copy and paste flag.
			System.Windows.Forms.TextBox objTextBox = (System.Windows.Forms.TextBox)sender;
			e.Handled = DalleRex.CommonLib.PWKeyPress.Validate(objTextBox, e.KeyChar);
		}

        #endregion

        /// <summary>
        /// set all saved config in db
        /// </summary>
        public void LoadConfig(DalleRex.CommonData.PWObject pw)
        {
            // The stored configuration is fetched by its type; when there is none, the form is
            // left unchanged.
            PrimeLogConfig config = m_objDataBase.GetConfigData(pw, typeof(PrimeLogConfig)) as PrimeLogConfig;
            if (config != null)
            {
                LoadConfig(config);
            }
        }

		public void LoadConfig(PrimeLogConfig objPrimeLogConfig)
		{
			if (objPrimeLogConfig == null)
			{
				return;
			}
			// The logger is reset to the default model before GetSettings fills it, which it does
			// through ref and so may replace it.
			primeLog.SetLoggerType(enLoggerType.LoggerZero);
			if(objPrimeLogConfig.GetSettings(ref primeLog))
			{
				// A loaded configuration counts as read back, so the pressure rating and sensor
				// combos are shown.
				m_blnReadBackFromLogger = true;
				UpdateLogger(primeLog);
			}
		
		}
		#region Button Handlers

		private void buttonLoadConfig_Click(object sender, System.EventArgs e)
		{
            try
            {
                string filePath = string.Empty;
                // The first tab is shown so that the refreshed fields are visible.
                tabControl1.SelectedIndex = 0;
                // GetSite lets the user pick a site and returns its path; on cancel nothing else
                // happens.
                if (new DataBaseLibrary.LoadSiteFrm(PrimeLogConfig.LOGGER_FAMILY).GetSite(ref filePath, m_strDataBaseDirectory))
                {
                    try
                    {
                        // First the database is asked for a stored configuration for that path;
                        // any failure there is caught and ignored so the file-based route below
                        // can be tried.
                        LoggerConfig obj = new PrimeLogConfig();
                        obj = (m_objDataBase.GetConfigData(filePath, obj) as LoggerConfig);
                        if (obj != null)
                        {
                            LoadConfig(obj as PrimeLogConfig);
                            return;
                        }
                    }
                    catch
                    {
                    }
                    FileInfo fi = new FileInfo(filePath);
                    // The file name must contain ".setup.xml" after its first character;
                    // "North.setup.xml" gives the site name "North".
                    if (fi.Name.IndexOf(".setup.xml", 0, fi.Name.Length) > 0)
                    {
                        string sFileName = fi.Name.Substring(0, fi.Name.Length - ".setup.xml".Length);

                        CommonData.PWObject objSite = m_objDataBase.FindObject(sFileName, CommonData.ObjectType.Site, null, true);
                        object xmlConfig = m_objDataBase.GetConfigData(objSite, true);

                        // When the site's stored configuration is of another kind, the XML file is
                        // loaded straight into the current logger; when it is this kind, nothing
                        // more is done here.
                        if (!(xmlConfig is PrimeLogConfig))  // if the config is not the PrimeLog.config but is a valid site setup then load and update the controls
                        {
                            Logger objLogger = primeLog;
                            objLogger.SetLoggerType(enLoggerType.LoggerZero);
                            XMLConfig objXMLConfig = new XMLConfig();
                            if (objXMLConfig.LoadConfig(filePath, objLogger))
                            {
                                m_blnReadBackFromLogger = true; 
                                UpdateLogger(objLogger);
                                // After the load, the offset is taken from the calibration curve
                                // and shown only while an analogue channel is selected.
                                m_dblOffsetValue = GetAnalogueOffset(m_intChannelIndex);
                                if (m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1) || m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn2))
                                {
                                    textOffset.Text = m_dblOffsetValue.ToString("F3");
                                }
                            }
                            else
                            {
                                MessageBox.Show(this, resourceManager.GetString("srNotAValidConfig"));
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, resourceManager.GetString("srInvalidSetupSelected"), resourceManager.GetString("srInvalidSetup"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any error in this sequence is logged rather than shown.
                CLPrimeLog.LogError(this, ex);
            }
            
		}
		
        /// <summary>
        /// Saved and update in data base
        /// </summary>
		private void buttonSaveConfig_Click(object sender, System.EventArgs e)
		{
			// A manual save confirms with a message box.
			SaveConfigEx(primeLog, resourceManager, m_objDataBase, true);
		}

		private void buttonReadConfig_Click(object sender, System.EventArgs e)  
		{
            try
            {
                string strPhoneNumber = string.Empty;
                string strSiteName = string.Empty;
                // Reading dials automatically when modem comms are in use.
                primeLog.DialType = enDialType.Auto;
                tabControl1.SelectedIndex = 0;
                DialogResult dr = DialogResult.OK;

                // Under modem comms with no number yet, the user picks a site, which supplies the
                // number and the site name.
                if (m_enCommsSettings == enCommsSettings.Modem && primeLog.ThisPhoneNumber == "") // Dial the Modem
                {
                    ReadSiteSelection frm = new ReadSiteSelection(m_objSourcePlugIn, this.m_objDataBase, true);
                    dr = frm.ShowDialog();
                    if (dr == DialogResult.OK)
                    { 
                        frm.GetDetails(ref strPhoneNumber, ref strSiteName);
                        primeLog.ThisPhoneNumber = strPhoneNumber;
                        primeLog.SiteName = strSiteName;
                    }
                }
                else if (m_enCommsSettings == enCommsSettings.Serial)
                {
                    // Under serial comms the user must connect the device and confirm.
                    dr = MessageBox.Show(this, resourceManager.GetString("srPleaseconnectlogger"), resourceManager.GetString("srReadConfiguration"), MessageBoxButtons.OKCancel);
                }

                if (dr == DialogResult.OK)
                {
                    ShowProgressDialog(true);
                    // When the modem site dialog is confirmed but gives no number, nothing is
                    // read.
                    if (m_enCommsSettings == enCommsSettings.Serial || (m_enCommsSettings == enCommsSettings.Modem && primeLog.ThisPhoneNumber != ""))
                    // normal read config via com port or ready config via modem (not manual entry)
                    {
                        SetUpControls(false);
                        // Number and name are copied to the boxes; the box handlers write them
                        // into the old logger, and they are then set again on the new logger.
                        txtPhoneNumber.Text = strPhoneNumber = primeLog.ThisPhoneNumber;
                        textSiteName.Text = strSiteName = primeLog.SiteName;

                        // The read goes into a brand-new Logger, which needs its own progress
                        // subscription.
                        primeLog = new Logger(m_enCommsSettings, m_objSerialPortSettings, m_objModemPortSettings);
                        primeLog.ProgressBarUpdate += new Logger.ProgressBarUpdateEventHandler(HandleProgress);
                        primeLog.ThisPhoneNumber = strPhoneNumber;
                        primeLog.SiteName = strSiteName;
                        if (primeLog.ReadConfig(true, PWAutoDial.AutoDialInProgress) == enComms.CommsOK)
                        {
                            m_blnReadBackFromLogger = true;
                            PopulateFields(m_blnReadBackFromLogger);
                            // The time band seconds come from the device and are shown in the
                            // seconds box.
                            textSeconds.Text = primeLog.m_intTimeBandSecs.ToString();
                            buttonProgramNow.Enabled = true;
                            buttonSaveConfig.Enabled = true;
                            tabControl1.Enabled = true;
							// When the device gave no phone number, the number is taken from the
							// site's stored configuration, or else from the one entered before the
							// read.
							if(txtPhoneNumber.Text == "")
							{
								CommonData.LoggerConfig configData = m_objDataBase.GetConfigData(m_objDataBase.FindObject(primeLog.SiteName, CommonData.ObjectType.Site, null, true), false);
								if(configData != null)
								{
									txtPhoneNumber.Text = configData.PhoneNumber;
								}
								else
									txtPhoneNumber.Text = strPhoneNumber;
							}
							m_dblOffsetValue = GetAnalogueOffset(m_intChannelIndex);
							if (m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1) || m_intChannelIndex == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn2))
							{
								textOffset.Text = m_dblOffsetValue.ToString("F3");
							}
                        }
                        else
                        {
                            // After a failed read the form goes back to a blank logger and clears
                            // any phone number.
                            primeLog = CreateLogger(m_objModemPortSettings, m_enCommsSettings);
                            PopulateFields(m_blnReadBackFromLogger);
                            if (primeLog.ThisPhoneNumber != "")
                                txtPhoneNumber.Text = primeLog.ThisPhoneNumber = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLPrimeLog.LogError(this, ex);
            }
            // Runs after both success and failure, so the buttons come back and the progress
            // dialog closes.
            SetUpControls(true);
            CloseProgressDialog();
		}
		
		private void buttonProgramNow_Click(object sender, System.EventArgs e)
		{
			// When the user answers No to the warning, the click does nothing.
			if(ShowAuxPowerWarning())
			{
				try
				{
					// The site name is trimmed, and a non-empty name must pass the database's
					// naming rules. This return comes before the tabs are disabled or the progress
					// dialog is shown, so there is nothing to restore.
					textSiteName.Text = textSiteName.Text.Trim();
					if (textSiteName.Text.Length > 0 && !IsValidSiteName(textSiteName.Text))
					{
						string message = resourceManager.GetString("srInvalidName");
						string caption = resourceManager.GetString("srInvalidNameCaption");
						MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					primeLog.DialType = enDialType.Auto;
					Cursor cur = this.Cursor;
					DialogResult dr = DialogResult.OK;

					// The tabs stay disabled until the end of the method, including after an
					// error.
					tabControl1.Enabled = false;
					if(SanityCheckValues())
					{
						if (m_enCommsSettings == enCommsSettings.Serial)
						{
							dr = MessageBox.Show(this, resourceManager.GetString("srPleaseconnectlogger"), resourceManager.GetString("srProgramLogger"), MessageBoxButtons.OKCancel);
						}
						if (dr == DialogResult.OK)
						{
							ShowProgressDialog(false);
							SetUpControls(false);
                            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
							// The clock update mode follows whichever radio is checked.
							if(radioNever.Checked == true)
								primeLog.m_enUpdateClock = enSync.SyncNever;
							if(radioAlways.Checked == true)
								primeLog.m_enUpdateClock = enSync.SyncAlways;
							if(radioMoreThan.Checked == true)
							{
								primeLog.m_enUpdateClock = enSync.SyncTime;
								// The seconds box is parsed only for SyncTime. Non-numeric text
								// throws, the error is logged below, and the buttons, cursor and
								// tabs are restored.
								primeLog.m_intTimeBandSecs = System.Convert.ToInt32(textSeconds.Text);
							}
							// Chlorine calibration and auto-zero choices are copied into the
							// logger just before programming.
							GetChlorineValues(ref primeLog);
							primeLog.m_bolAutoZero1 = m_bolAutoZero1;
							primeLog.m_bolAutoZero2 = m_bolAutoZero2;
							if (primeLog.Program() == enComms.CommsOK)
							{
								textSerNo.Text = primeLog.SerialNumber.ToString();

								// After programming, an internal sensor's rating and sensor are
								// shown again from what the device reported.
								int sensor = PLUtility.Instance.IndexToSensorNumber(primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1)].AnaSensor.SensorIndex, true);
								if(primeLog.LoggChannel[System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1)].AnaSensor.SensorInternal)
								{
									int indexRating = PLUtility.Instance.SensorToPresRating(sensor);
									string strRating = PLUtility.Instance.PressureRating[indexRating].RatingDescription;
									comboPressureRating.SelectedIndex = comboPressureRating.FindStringExact(strRating);
                                    foreach (DalleRex.PrimeLogControl.Channel ch in primeLog.LoggChannel)
                                    {
                                        if (ch.ChannelAvailable && ch.AnaSensor != null)
                                        {
                                            // m_intChannelIndex is switched to the first available
                                            // analogue channel while the sensor combo is set, so
                                            // the sensor handler writes to that channel, and is
                                            // restored afterwards.
                                            int intMyIndex = m_intChannelIndex;
                                            PopulateSensorBox();
                                            m_intChannelIndex = ch.ChannelNum;
                                            comboSensorType.SelectedIndex = ch.AnaSensor.SensorIndex;
                                            m_intChannelIndex = intMyIndex;
                                            break;
                                        }
                                    }
                                    m_blnReadBackFromLogger = true;// only show pressure rating when the logger setup come from the logger and not contructed.
                                    lblSensorInternal.Visible = false;
                                    comboPressureRating.Show();
									comboSensorType.Show();
								}
							    // update user on the controls - perhaps load events as these would have changed due to using an auto config overriding user input
                                if(tabControl1.SelectedIndex == 1)
                                    comboChannel_SelectedIndexChanged(this, e);
								
								System.Windows.Forms.MessageBox.Show(this, resourceManager.GetString("srProgramCompleted"), resourceManager.GetString("srProgramLogger"));
							
								// The configuration is saved without a confirmation box, a
								// configuration-changed event is logged, and the event data is
								// stored.
								SaveConfigEx(primeLog, resourceManager, m_objDataBase, false);
								
								primeLog.WriteSystemEventToEventLog(CommonData.SystemEventState.ConfigChanged);
								ReadbackForm.SaveEventData(primeLog.EventLog, primeLog, m_objThis, m_objHost, CLPrimeLog.UsingRemoteDatabase());
								
								// Auto-zero is a one-shot action, so the choices are cleared after
								// a successful program.
								ResetVariables();
							}
							this.buttonSaveConfig.Enabled = true;
						}
						SetUpControls(true);
						this.Cursor = cur;
					}
				}
				catch (Exception ex)
				{
					// On an error the buttons return and the cursor goes back to the default
					// rather than the one saved before.
					CLPrimeLog.LogError(this, ex);
					SetUpControls(true);
					this.Cursor = System.Windows.Forms.Cursors.Default;
				}

				tabControl1.Enabled = true;
			
				CloseProgressDialog();
			}
		}

		private void buttonNewConfig_Click(object sender, System.EventArgs e)
		{
			// Confirmation is needed because the current settings are thrown away.
			if (MessageBox.Show(this, resourceManager.GetString("srAnychangeswillbelost"), resourceManager.GetString("srNewConfig"), MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
                m_blnReadBackFromLogger = false;
                tabControl1.SelectedIndex = 0;
				// A blank logger with the default model and its own progress subscription; the
				// readback flag is cleared first, so PopulateFields shows the internal-sensor
				// labels.
				primeLog = new Logger(m_enCommsSettings, m_objSerialPortSettings, m_objModemPortSettings);
				primeLog.ProgressBarUpdate += new Logger.ProgressBarUpdateEventHandler(HandleProgress);
				primeLog.SetLoggerType(enLoggerType.LoggerZero);
				PopulateFields(m_blnReadBackFromLogger);
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Replaces the logger, rebuilds the channel list and selects its first entry, which runs
		/// the channel cascade.
		/// </summary>
		internal void SetLogger(DalleRex.PrimeLogControl.Logger a_objLogger)
		{
			primeLog = a_objLogger;
			PopulateChannelBox();
			comboChannel.SelectedIndex = 0;
			// A logger with a serial number enables saving, programming and the tabs.
			if(a_objLogger.SerialNumber != 0)
			{
				buttonSaveConfig.Enabled = buttonProgramNow.Enabled = tabControl1.Enabled = true;
			}
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (tabControl1.SelectedIndex)
			{
				// The first tab builds a fresh logger if none exists and refreshes its fields.
				case 0:
					if(primeLog == null)
					{
						primeLog = new Logger(m_enCommsSettings, m_objSerialPortSettings, m_objModemPortSettings);
						primeLog.ProgressBarUpdate += new Logger.ProgressBarUpdateEventHandler(HandleProgress);
						primeLog.SetLoggerType(enLoggerType.LoggerZero);
					}
					PopulateFields(m_blnReadBackFromLogger);
					break;
				case 1:
					// The channel tab rebuilds its list and selects the first channel; the alarm
					// box shows only with events ticked on a custom modem type.
					PopulateChannelBox();
					comboChannel.SelectedIndex = 0;
					chkAlarm.Visible = checkBoxEvents.Checked && primeLog.ModemType == enModemType.Custom;
					break;
			}
		}

		public void HandleProgress(object sender, DalleRex.PrimeLogControl.ProgressBarUpdateEventArgs e)
		{
			if(null == m_ProgressFrm)
				return;
			// Progress messages set the text, the item count and the maximum; a value message
			// advances the bar by one step whatever its value.
			switch(e.ProgressType)
			{
				case DalleRex.PrimeLogControl.enProgressType.Message:
					m_ProgressFrm.Message = e.ProgressValue;
					break;
				case DalleRex.PrimeLogControl.enProgressType.noofItems:
					m_ProgressFrm.NoOfItems = System.Convert.ToInt32(e.ProgressValue);
					break;
				case DalleRex.PrimeLogControl.enProgressType.Max:
					m_ProgressFrm.MaxItems = System.Convert.ToInt32(e.ProgressValue);
					break;
				case DalleRex.PrimeLogControl.enProgressType.Value:
					m_ProgressFrm.Increment();
					break;
			}
		}

		private void progressControl1_AbortEventHandler(object sender, System.EventArgs e)
		{
			// Sets the abort flag on the logger in use.
			if(primeLog != null)
				primeLog.AbortClicked = true;
		}

		private void SetUpControls(bool a_blnValue)
		{
			// Hides or shows all five action buttons together, so none of them can be clicked
			// during a device transfer.
			buttonProgramNow.Visible = a_blnValue;
			buttonReadConfig.Visible = a_blnValue;
			buttonSaveConfig.Visible = a_blnValue;
			buttonLoadConfig.Visible = a_blnValue;
			buttonNewConfig.Visible = a_blnValue;
		}

		private void ResetVariables()
		{
			if(m_bolAutoZero1 == true)
				m_bolAutoZero1 = false;
			if(m_bolAutoZero2 == true)
				m_bolAutoZero2 = false;
			// Unticking the box runs its handler, which writes false to the current channel's flag
			// once more.
			if(checkAutoZero.Checked == true)
				checkAutoZero.Checked = false;
		}
		#endregion
        
		#region Support Controls
		private void txtPhoneNumber_TextChanged(object sender, System.EventArgs e)
		{
			// Each phone box writes straight through to the logger: this one the logger's own
			// number, the others dial-out slots 0 to 3.
			primeLog.ThisPhoneNumber = txtPhoneNumber.Text;
		}

		private void txtPhone1_TextChanged(object sender, System.EventArgs e)
		{
			primeLog.PhoneNumbersToDial[0] = txtPhone1.Text ;

		}

		private void txtPhone2_TextChanged(object sender, System.EventArgs e)
		{
			primeLog.PhoneNumbersToDial[1] = txtPhone2.Text;

		}

		private void txtPhone3_TextChanged(object sender, System.EventArgs e)
		{
			primeLog.PhoneNumbersToDial[2] = txtPhone3.Text;	

		}

		private void txtPhone4_TextChanged(object sender, System.EventArgs e)
		{
			primeLog.PhoneNumbersToDial[3] = txtPhone4.Text ;

		}
		#endregion

		private void chkAlarm_CheckedChanged(object sender, System.EventArgs e)
		{
			// The alarm is stored as 1 when ticked and 0 when not, on the event currently
			// selected.
			primeLog.LoggChannel[m_intChannelIndex].m_objLoggerData[m_intLoggingFunctionIndex].mEvent[m_intEventIndex].Alarm = chkAlarm.Checked ? (byte)1 : (byte)0;
		}

		private void UpdateLogger(Logger a_objLogger)
		{
			// Marks the configuration valid, refreshes the first tab and enables the buttons and
			// tabs.
			a_objLogger.ConfigValid = true;
			PopulateFields(m_blnReadBackFromLogger);
			buttonProgramNow.Enabled = true;
			buttonSaveConfig.Enabled = true;
			tabControl1.Enabled = true;
			// Every available digital channel gets its fixed event settings applied.
			for (int i = 0; i < a_objLogger.LoggChannel.Length; i++)
			{
				if (a_objLogger.LoggChannel[i].ChannelAvailable && a_objLogger.LoggChannel[i].DigSensor != null)
				{
					PopulateCVRAndEventType(ref a_objLogger.LoggChannel[i]);
				}
			}
			// Outputs taken by the loaded events are no longer offered.
			UpdateOutputList();
		}

		private DialogResult OpenConfig(OpenFileDialog a_objOpenFileDialog, string a_strDirectory)
		{
			a_objOpenFileDialog.InitialDirectory = a_strDirectory;
			// Setup files are the first filter, and FilterIndex 1 makes them the default.
			a_objOpenFileDialog.Filter = "DalleRex Site Setup Files|*.setup.xml|XML Files|*.xml|All Files|*.*||";
			a_objOpenFileDialog.FilterIndex = 1;
			a_objOpenFileDialog.RestoreDirectory = true;
			return a_objOpenFileDialog.ShowDialog();
		}

		public static bool IsValidSiteName(string strName)
		{
            // Site names follow the database's naming rules.
            return DatabaseManager.IsValidName(strName);
		}

		private void SaveConfigEx(Logger a_objLogger, System.Resources.ResourceManager a_objResourceManager, DataBase a_objDataBase, bool a_blnMessageBoxShow)
		{
            // Whether to save remotely comes from the shared configuration setting.
            bool bolSaveRemote = DalleRex.CommonData.LoggerConfig.SaveRemote();
			SaveConfig(this, a_objLogger, a_objResourceManager, a_objDataBase, a_blnMessageBoxShow, bolSaveRemote);
			// SaveConfig may have used the serial number as the name, so an empty box takes the
			// logger's name; with serial 12345 and no name, the box shows "12345".
			if (textSiteName.Text.Length == 0)
				textSiteName.Text = a_objLogger.SiteName;
		}
        
		public static void SaveConfig(object parent, Logger a_objLogger, System.Resources.ResourceManager a_objResourceManager, DataBase a_objDataBase, bool a_blnMessageBoxShow, bool saveRemote)
		{
			try
			{
				// A logger without a site name is named after its serial number.
				if (a_objLogger.SiteName.Length == 0)
					a_objLogger.SiteName = a_objLogger.SerialNumber.ToString();
				
				// An invalid name shows a message, and nothing is saved.
				if (!IsValidSiteName(a_objLogger.SiteName))
				{
					MessageBox.Show(a_objResourceManager.GetString("srInvalidSiteName"));
					return;
				}

				PrimeLogConfig config = new PrimeLogConfig(); 
				// SetSettings must succeed before anything is written; it then goes to the local
				// database, or as an XML document to the remote database.
				if (config.SetSettings(a_objLogger))
				{	
					if (!saveRemote)
					    a_objDataBase.SetConfigData((CommonData.LoggerConfig)config);
					else
					{
						System.Xml.XmlDocument doc = config.CreateXmlDoc();
						if(!CLPrimeLog.RemoteDatabase.SaveSite(doc))
						{
							MessageBox.Show(a_objResourceManager.GetString("srErrorSavingConfig"));
							return;
						}
					}

					// The confirmation appears only when the caller asks for it.
					if (a_blnMessageBoxShow)
					{
						MessageBox.Show((parent as Form), a_objResourceManager.GetString("srConfigurationsaved"), a_objResourceManager.GetString("srSaveConfig"), MessageBoxButtons.OK );
					}
				}
				else
				{
					MessageBox.Show(a_objResourceManager.GetString("srErrorSavingConfig"));
				}
			}
			catch(Exception e)
			{
				// Errors are logged without an owner form.
				CLPrimeLog.LogError(null, e);
			}
		}
		private void ProgramForm_Closed(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.MenuItem)CLPrimeLog.m_objReadback).Enabled = true;
			if(m_enCommsSettings == enCommsSettings.Serial)
				((System.Windows.Forms.MenuItem)CLPrimeLog.m_objAutoCal).Enabled = true;
		}

        /// <summary>
        /// Remembers whether events were ticked while low flow forces them off.
        /// </summary>
        bool m_blnEvents = true;
        /// <summary>
        /// Read by ShowApplication to decide whether the flow meter's events box can be used.
        /// </summary>
        bool m_blnEnableEventsBox = true;
		private void m_objFlowMeter_LowFlowEventHandler(object sender, LowFlowEventArgs e)
		{
            // The events box can be used only without low flow and with application position 0.
            m_blnEnableEventsBox = checkBoxEvents.Enabled = !e.LowFlow && comboApplication.SelectedIndex == 0;
			if(e.LowFlow)
			{
				// Low flow saves the current tick and clears it; without low flow the saved tick
				// is put back, and either change runs the events box handler.
				m_blnEvents = checkBoxEvents.Checked;
				checkBoxEvents.Checked = false;
			}
			else
				checkBoxEvents.Checked = m_blnEvents;

		}

		private void m_objLookupTable_FlowUnitsChangeEventHandler(object sender, FlowUnitsChangeEventArgs e)
		{
			// The lookup table's unit name is parsed into a unit, and its short description
			// becomes the threshold units label.
			lblThresholdUnits.Text = ((DataUnitsType)DataUnitsType.Parse(e.Unit)).ShortDescription;
		}
		#region ReadBackForm
		private double GetAnalogueOffset(int a_intChannelNum)
		{
			double dblOffsetValue = 0;
			// Only the two analogue channels have an offset, and only while available; any other
			// case returns 0.
			if(a_intChannelNum == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn1) || a_intChannelNum == System.Convert.ToInt32(enChanNum.PrimePlusAnaOn2))
			{
				Channel cha = primeLog.LoggChannel[a_intChannelNum];
				if(cha.ChannelAvailable)
				{
					LoggingFunctionEnum  anyLogFuncType = LoggingFunctionEnum.Nil;
					DataUnitsType primeLogUnits = new DataUnitsType();
					cha.GetUserUnits(ref anyLogFuncType, ref primeLogUnits);
					// The calibrated value of a raw 0 is minus the offset; negated and converted to
					// user units, it is the channel's offset as the offset box takes it.
					dblOffsetValue = -cha.CalPressureValue(0, true, false);
					// The value is converted into user units and also stored in m_dblOffsetValue.
					dblOffsetValue = DataUnitsType.ConvertUnits(dblOffsetValue, (DataUnitsEnum)DataUnitsType.GetPrimeLogBaseUnits(anyLogFuncType), (DataUnitsEnum)primeLogUnits);
					m_dblOffsetValue = dblOffsetValue;
				}
			}
			return dblOffsetValue;
		}
		#endregion
		private void ShowProgressDialog(bool readConfig)
		{
			// The dialog is created once per transfer, and its title depends on whether a read or
			// a program is running.
			if(m_ProgressFrm == null)
			{
				m_ProgressFrm = new ProgressForm();
				m_ProgressFrm.SubTitleOnOff = false;
				if(readConfig == true)
					m_ProgressFrm.Title = resourceManager.GetString("srReadConfiguration");
				else
					m_ProgressFrm.Title = resourceManager.GetString("srProgramLogger");
			}
			// HandleProgress updates this dialog while it exists.
			m_ProgressFrm.ShowDialogEx(this);
		}
		private void CloseProgressDialog()
		{
			if(m_ProgressFrm != null)
				m_ProgressFrm.CloseEx();
			// The field is cleared even when there was no dialog, so later progress is ignored and
			// the next transfer builds a new dialog with the right title.
			m_ProgressFrm = null;
		}

		private void ProgramForm_Load(object sender, System.EventArgs e)
		{
			 
		}

		private void m_objOverflowSensor_Load(object sender, System.EventArgs e)
		{
		
		}

		private void txtPhoneNumber_KeyDown(object sender, KeyEventArgs e)
		{
			// The return value says whether the shortcut was dealt with; keyFPValidate uses it to
			// swallow the key press that follows.
			this.controlEntered = DalleRex.CommonLib.PWKeyPress.CopyPasteTextBox(sender, e);
		}
	}
}
