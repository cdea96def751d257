/*
 * Windows Forms dialog that reads a logger's configuration over a serial link, shows the raw and
 * calibrated pressure readings of its first two analogue channels, and derives a new sensor offset
 * for each selected channel from the difference between the shown reading and a value the user
 * enters. On load, the user confirms the logger is connected, a fresh Logger reads the
 * configuration, PopulateFields uses logger type and sensor type to decide which channels may be
 * calibrated, and readings are shown in each channel's user units before the link is disconnected.
 * Clicking the calibrate button turns each difference into base units, then into an uncalibrated
 * offset, and passes it to the logger's AutoCal and SetEvents before closing. Logger progress
 * events drive a ProgressForm that exists only between ShowProgressDialog and CloseProgressDialog.
 * The measurement-type and unit fields are shared scratch state that each conversion refills from
 * its own channel just before use.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Valmebex.SerialComms;
using Valmebex.Utilities;
using DalleRex.CommonLib;
using DalleRex.PlugIn;
using DalleRex.CommonData;
using DalleRex.PrimeLogControl;

namespace DalleRex.PrimeLogUI
{
    public class AutoCalForm : System.Windows.Forms.Form, IPlugInForm
    {
        /// <summary>
        /// Holds the localized message and title strings in the PrimeLogUI.Language resources of
        /// this assembly; GetString without a culture argument uses the thread's CurrentUICulture,
        /// which the constructor sets.
        /// </summary>
        private System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("PrimeLogUI.Language", System.Reflection.Assembly.GetExecutingAssembly());
        #region IPlugInForm Members
        void IPlugInForm.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
        {
            // no need for Apply method, cause we're closing the form anyway 
        }

        /// <summary>
        /// Stays true unless Load finds analogue 1 eligible and fills the fields; CloseAfterCreate
        /// reports this value to the host.
        /// </summary>
        private bool m_blnCloseForm = true;
        IPlugBI IPlugInForm.SourcePlugIn
        {
            get
            {
                // The plug-in passed to the constructor.
                return m_objSourcePlugIn;
            }
        }

        bool IPlugInForm.CloseAfterCreate
        {
            get
            {
                return m_blnCloseForm;
            }
        }

        /// <summary>
        /// This and the next two members return null, so the form adds no status bar panels,
        /// toolbars or property pages.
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

        #endregion



        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button btnAutoCal;
        private System.Windows.Forms.Label lblSerialNo;
        private System.Windows.Forms.Label lblSiteName;
        private System.Windows.Forms.TextBox txtSerialNo;
        private System.Windows.Forms.TextBox txtSiteName;
        private System.Windows.Forms.Label lblLoggerType;
        private System.Windows.Forms.TextBox txtLoggerType;
        private System.Windows.Forms.CheckBox chkAnalogue1;
        private System.Windows.Forms.CheckBox chkAnalogue2;
        /// <summary>
        /// Port settings given to the constructor; each Logger this form creates is built from
        /// them.
        /// </summary>
        private SerialPortSettings m_objSerialPortSettings;
        internal DalleRex.PrimeLogControl.Logger primeLog;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtSensor1;
        private System.Windows.Forms.TextBox txtSensor2;
        private enCommsSettings m_enCommsSettings;
        private System.Windows.Forms.Label lblSensorType;
        private System.Windows.Forms.GroupBox grpAnalogueOne;
        private System.Windows.Forms.TextBox txtReadingOne;
        private System.Windows.Forms.GroupBox grpAnalogueTwo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblReading1;
        private System.Windows.Forms.Label lblValue1;
        private System.Windows.Forms.TextBox txtValueOne;
        private System.Windows.Forms.TextBox txtValueTwo;
        private System.Windows.Forms.Label lblValue2;
        private System.Windows.Forms.TextBox txtReadingTwo;
        private System.Windows.Forms.Label lblReading2;
        private System.Windows.Forms.Label lblCurrentReadingOne;
        private System.Windows.Forms.TextBox txtCurrentReadingOne;
        private System.Windows.Forms.Label lblCurrentReadingTwo;
        private System.Windows.Forms.TextBox txtCurrentReadingTwo;
        private Label lblA1units;
        private Label lblA2Units;
        private Label lblA1units1;
        private Label lblA1units2;
        private Label lblA2Units2;
        private Label lblA2Units1;
        /// <summary>
        /// Progress window; it is non-null only between ShowProgressDialog and CloseProgressDialog,
        /// and HandleProgress drops events while it is null.
        /// </summary>
        private ProgressForm m_ProgressFrm;
        private IPlugBI m_objSourcePlugIn;
        public AutoCalForm(IPlugBI objSourcePlugIn, ref SerialPortSettings a_objSerialPortSettings, enCommsSettings a_enCommsSettings)
        {
            // Set before InitializeComponent so that ApplyResources and resourceManager.GetString,
            // which both fall back to CurrentUICulture, pick resources matching the user's
            // regional culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
            this.m_objSourcePlugIn = objSourcePlugIn;
            m_enCommsSettings = a_enCommsSettings;
            m_objSerialPortSettings = a_objSerialPortSettings;
            primeLog = new Logger(m_objSerialPortSettings);
            // Progress events from this Logger reach HandleProgress; Load replaces primeLog and
            // subscribes the new instance as well.
            primeLog.ProgressBarUpdate += new Logger.ProgressBarUpdateEventHandler(HandleProgress);            
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoCalForm));
            this.btnAutoCal = new System.Windows.Forms.Button();
            this.lblSerialNo = new System.Windows.Forms.Label();
            this.lblSiteName = new System.Windows.Forms.Label();
            this.txtSerialNo = new System.Windows.Forms.TextBox();
            this.txtSiteName = new System.Windows.Forms.TextBox();
            this.lblLoggerType = new System.Windows.Forms.Label();
            this.txtLoggerType = new System.Windows.Forms.TextBox();
            this.chkAnalogue1 = new System.Windows.Forms.CheckBox();
            this.chkAnalogue2 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grpAnalogueTwo = new System.Windows.Forms.GroupBox();
            this.lblA2Units1 = new System.Windows.Forms.Label();
            this.lblA2Units2 = new System.Windows.Forms.Label();
            this.txtCurrentReadingTwo = new System.Windows.Forms.TextBox();
            this.lblCurrentReadingTwo = new System.Windows.Forms.Label();
            this.lblA2Units = new System.Windows.Forms.Label();
            this.txtValueTwo = new System.Windows.Forms.TextBox();
            this.lblValue2 = new System.Windows.Forms.Label();
            this.txtReadingTwo = new System.Windows.Forms.TextBox();
            this.lblReading2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSensor2 = new System.Windows.Forms.TextBox();
            this.grpAnalogueOne = new System.Windows.Forms.GroupBox();
            this.lblA1units2 = new System.Windows.Forms.Label();
            this.lblA1units1 = new System.Windows.Forms.Label();
            this.txtCurrentReadingOne = new System.Windows.Forms.TextBox();
            this.lblCurrentReadingOne = new System.Windows.Forms.Label();
            this.lblA1units = new System.Windows.Forms.Label();
            this.txtSensor1 = new System.Windows.Forms.TextBox();
            this.txtValueOne = new System.Windows.Forms.TextBox();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.txtReadingOne = new System.Windows.Forms.TextBox();
            this.lblReading1 = new System.Windows.Forms.Label();
            this.lblSensorType = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.grpAnalogueTwo.SuspendLayout();
            this.grpAnalogueOne.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAutoCal
            // 
            this.btnAutoCal.AccessibleDescription = null;
            this.btnAutoCal.AccessibleName = null;
            resources.ApplyResources(this.btnAutoCal, "btnAutoCal");
            this.btnAutoCal.BackgroundImage = null;
            this.btnAutoCal.Font = null;
            this.btnAutoCal.Name = "btnAutoCal";
            this.btnAutoCal.Click += new System.EventHandler(this.btnAutoCal_Click);
            // 
            // lblSerialNo
            // 
            this.lblSerialNo.AccessibleDescription = null;
            this.lblSerialNo.AccessibleName = null;
            resources.ApplyResources(this.lblSerialNo, "lblSerialNo");
            this.lblSerialNo.Font = null;
            this.lblSerialNo.Name = "lblSerialNo";
            // 
            // lblSiteName
            // 
            this.lblSiteName.AccessibleDescription = null;
            this.lblSiteName.AccessibleName = null;
            resources.ApplyResources(this.lblSiteName, "lblSiteName");
            this.lblSiteName.Font = null;
            this.lblSiteName.Name = "lblSiteName";
            // 
            // txtSerialNo
            // 
            this.txtSerialNo.AccessibleDescription = null;
            this.txtSerialNo.AccessibleName = null;
            resources.ApplyResources(this.txtSerialNo, "txtSerialNo");
            this.txtSerialNo.BackgroundImage = null;
            this.txtSerialNo.Font = null;
            this.txtSerialNo.Name = "txtSerialNo";
            // 
            // txtSiteName
            // 
            this.txtSiteName.AccessibleDescription = null;
            this.txtSiteName.AccessibleName = null;
            resources.ApplyResources(this.txtSiteName, "txtSiteName");
            this.txtSiteName.BackgroundImage = null;
            this.txtSiteName.Font = null;
            this.txtSiteName.Name = "txtSiteName";
            // 
            // lblLoggerType
            // 
            this.lblLoggerType.AccessibleDescription = null;
            this.lblLoggerType.AccessibleName = null;
            resources.ApplyResources(this.lblLoggerType, "lblLoggerType");
            this.lblLoggerType.Font = null;
            this.lblLoggerType.Name = "lblLoggerType";
            // 
            // txtLoggerType
            // 
            this.txtLoggerType.AccessibleDescription = null;
            this.txtLoggerType.AccessibleName = null;
            resources.ApplyResources(this.txtLoggerType, "txtLoggerType");
            this.txtLoggerType.BackgroundImage = null;
            this.txtLoggerType.Font = null;
            this.txtLoggerType.Name = "txtLoggerType";
            // 
            // chkAnalogue1
            // 
            this.chkAnalogue1.AccessibleDescription = null;
            this.chkAnalogue1.AccessibleName = null;
            resources.ApplyResources(this.chkAnalogue1, "chkAnalogue1");
            this.chkAnalogue1.BackgroundImage = null;
            this.chkAnalogue1.Font = null;
            this.chkAnalogue1.Name = "chkAnalogue1";
            // 
            // chkAnalogue2
            // 
            this.chkAnalogue2.AccessibleDescription = null;
            this.chkAnalogue2.AccessibleName = null;
            resources.ApplyResources(this.chkAnalogue2, "chkAnalogue2");
            this.chkAnalogue2.BackgroundImage = null;
            this.chkAnalogue2.Font = null;
            this.chkAnalogue2.Name = "chkAnalogue2";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.grpAnalogueTwo);
            this.groupBox1.Controls.Add(this.grpAnalogueOne);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // grpAnalogueTwo
            // 
            this.grpAnalogueTwo.AccessibleDescription = null;
            this.grpAnalogueTwo.AccessibleName = null;
            resources.ApplyResources(this.grpAnalogueTwo, "grpAnalogueTwo");
            this.grpAnalogueTwo.BackgroundImage = null;
            this.grpAnalogueTwo.Controls.Add(this.lblA2Units1);
            this.grpAnalogueTwo.Controls.Add(this.lblA2Units2);
            this.grpAnalogueTwo.Controls.Add(this.txtCurrentReadingTwo);
            this.grpAnalogueTwo.Controls.Add(this.lblCurrentReadingTwo);
            this.grpAnalogueTwo.Controls.Add(this.lblA2Units);
            this.grpAnalogueTwo.Controls.Add(this.txtValueTwo);
            this.grpAnalogueTwo.Controls.Add(this.lblValue2);
            this.grpAnalogueTwo.Controls.Add(this.txtReadingTwo);
            this.grpAnalogueTwo.Controls.Add(this.lblReading2);
            this.grpAnalogueTwo.Controls.Add(this.label1);
            this.grpAnalogueTwo.Controls.Add(this.chkAnalogue2);
            this.grpAnalogueTwo.Controls.Add(this.txtSensor2);
            this.grpAnalogueTwo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpAnalogueTwo.Font = null;
            this.grpAnalogueTwo.Name = "grpAnalogueTwo";
            this.grpAnalogueTwo.TabStop = false;
            // 
            // lblA2Units1
            // 
            this.lblA2Units1.AccessibleDescription = null;
            this.lblA2Units1.AccessibleName = null;
            resources.ApplyResources(this.lblA2Units1, "lblA2Units1");
            this.lblA2Units1.Font = null;
            this.lblA2Units1.Name = "lblA2Units1";
            // 
            // lblA2Units2
            // 
            this.lblA2Units2.AccessibleDescription = null;
            this.lblA2Units2.AccessibleName = null;
            resources.ApplyResources(this.lblA2Units2, "lblA2Units2");
            this.lblA2Units2.Font = null;
            this.lblA2Units2.Name = "lblA2Units2";
            // 
            // txtCurrentReadingTwo
            // 
            this.txtCurrentReadingTwo.AccessibleDescription = null;
            this.txtCurrentReadingTwo.AccessibleName = null;
            resources.ApplyResources(this.txtCurrentReadingTwo, "txtCurrentReadingTwo");
            this.txtCurrentReadingTwo.BackgroundImage = null;
            this.txtCurrentReadingTwo.Font = null;
            this.txtCurrentReadingTwo.Name = "txtCurrentReadingTwo";
            this.txtCurrentReadingTwo.ReadOnly = true;
            // 
            // lblCurrentReadingTwo
            // 
            this.lblCurrentReadingTwo.AccessibleDescription = null;
            this.lblCurrentReadingTwo.AccessibleName = null;
            resources.ApplyResources(this.lblCurrentReadingTwo, "lblCurrentReadingTwo");
            this.lblCurrentReadingTwo.Font = null;
            this.lblCurrentReadingTwo.Name = "lblCurrentReadingTwo";
            // 
            // lblA2Units
            // 
            this.lblA2Units.AccessibleDescription = null;
            this.lblA2Units.AccessibleName = null;
            resources.ApplyResources(this.lblA2Units, "lblA2Units");
            this.lblA2Units.Font = null;
            this.lblA2Units.Name = "lblA2Units";
            // 
            // txtValueTwo
            // 
            this.txtValueTwo.AccessibleDescription = null;
            this.txtValueTwo.AccessibleName = null;
            resources.ApplyResources(this.txtValueTwo, "txtValueTwo");
            this.txtValueTwo.BackgroundImage = null;
            this.txtValueTwo.Font = null;
            this.txtValueTwo.Name = "txtValueTwo";
            this.txtValueTwo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
            // 
            // lblValue2
            // 
            this.lblValue2.AccessibleDescription = null;
            this.lblValue2.AccessibleName = null;
            resources.ApplyResources(this.lblValue2, "lblValue2");
            this.lblValue2.Font = null;
            this.lblValue2.Name = "lblValue2";
            // 
            // txtReadingTwo
            // 
            this.txtReadingTwo.AccessibleDescription = null;
            this.txtReadingTwo.AccessibleName = null;
            resources.ApplyResources(this.txtReadingTwo, "txtReadingTwo");
            this.txtReadingTwo.BackgroundImage = null;
            this.txtReadingTwo.Font = null;
            this.txtReadingTwo.Name = "txtReadingTwo";
            this.txtReadingTwo.ReadOnly = true;
            this.txtReadingTwo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
            // 
            // lblReading2
            // 
            this.lblReading2.AccessibleDescription = null;
            this.lblReading2.AccessibleName = null;
            resources.ApplyResources(this.lblReading2, "lblReading2");
            this.lblReading2.Font = null;
            this.lblReading2.Name = "lblReading2";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // txtSensor2
            // 
            this.txtSensor2.AccessibleDescription = null;
            this.txtSensor2.AccessibleName = null;
            resources.ApplyResources(this.txtSensor2, "txtSensor2");
            this.txtSensor2.BackgroundImage = null;
            this.txtSensor2.Font = null;
            this.txtSensor2.Name = "txtSensor2";
            this.txtSensor2.ReadOnly = true;
            // 
            // grpAnalogueOne
            // 
            this.grpAnalogueOne.AccessibleDescription = null;
            this.grpAnalogueOne.AccessibleName = null;
            resources.ApplyResources(this.grpAnalogueOne, "grpAnalogueOne");
            this.grpAnalogueOne.BackgroundImage = null;
            this.grpAnalogueOne.Controls.Add(this.lblA1units2);
            this.grpAnalogueOne.Controls.Add(this.lblA1units1);
            this.grpAnalogueOne.Controls.Add(this.txtCurrentReadingOne);
            this.grpAnalogueOne.Controls.Add(this.lblCurrentReadingOne);
            this.grpAnalogueOne.Controls.Add(this.lblA1units);
            this.grpAnalogueOne.Controls.Add(this.txtSensor1);
            this.grpAnalogueOne.Controls.Add(this.txtValueOne);
            this.grpAnalogueOne.Controls.Add(this.lblValue1);
            this.grpAnalogueOne.Controls.Add(this.txtReadingOne);
            this.grpAnalogueOne.Controls.Add(this.lblReading1);
            this.grpAnalogueOne.Controls.Add(this.chkAnalogue1);
            this.grpAnalogueOne.Controls.Add(this.lblSensorType);
            this.grpAnalogueOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpAnalogueOne.Font = null;
            this.grpAnalogueOne.Name = "grpAnalogueOne";
            this.grpAnalogueOne.TabStop = false;
            // 
            // lblA1units2
            // 
            this.lblA1units2.AccessibleDescription = null;
            this.lblA1units2.AccessibleName = null;
            resources.ApplyResources(this.lblA1units2, "lblA1units2");
            this.lblA1units2.Font = null;
            this.lblA1units2.Name = "lblA1units2";
            // 
            // lblA1units1
            // 
            this.lblA1units1.AccessibleDescription = null;
            this.lblA1units1.AccessibleName = null;
            resources.ApplyResources(this.lblA1units1, "lblA1units1");
            this.lblA1units1.Font = null;
            this.lblA1units1.Name = "lblA1units1";
            // 
            // txtCurrentReadingOne
            // 
            this.txtCurrentReadingOne.AccessibleDescription = null;
            this.txtCurrentReadingOne.AccessibleName = null;
            resources.ApplyResources(this.txtCurrentReadingOne, "txtCurrentReadingOne");
            this.txtCurrentReadingOne.BackgroundImage = null;
            this.txtCurrentReadingOne.Font = null;
            this.txtCurrentReadingOne.Name = "txtCurrentReadingOne";
            this.txtCurrentReadingOne.ReadOnly = true;
            // 
            // lblCurrentReadingOne
            // 
            this.lblCurrentReadingOne.AccessibleDescription = null;
            this.lblCurrentReadingOne.AccessibleName = null;
            resources.ApplyResources(this.lblCurrentReadingOne, "lblCurrentReadingOne");
            this.lblCurrentReadingOne.Font = null;
            this.lblCurrentReadingOne.Name = "lblCurrentReadingOne";
            // 
            // lblA1units
            // 
            this.lblA1units.AccessibleDescription = null;
            this.lblA1units.AccessibleName = null;
            resources.ApplyResources(this.lblA1units, "lblA1units");
            this.lblA1units.Font = null;
            this.lblA1units.Name = "lblA1units";
            // 
            // txtSensor1
            // 
            this.txtSensor1.AccessibleDescription = null;
            this.txtSensor1.AccessibleName = null;
            resources.ApplyResources(this.txtSensor1, "txtSensor1");
            this.txtSensor1.BackgroundImage = null;
            this.txtSensor1.Font = null;
            this.txtSensor1.Name = "txtSensor1";
            this.txtSensor1.ReadOnly = true;
            // 
            // txtValueOne
            // 
            this.txtValueOne.AccessibleDescription = null;
            this.txtValueOne.AccessibleName = null;
            resources.ApplyResources(this.txtValueOne, "txtValueOne");
            this.txtValueOne.BackgroundImage = null;
            this.txtValueOne.Font = null;
            this.txtValueOne.Name = "txtValueOne";
            this.txtValueOne.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
            // 
            // lblValue1
            // 
            this.lblValue1.AccessibleDescription = null;
            this.lblValue1.AccessibleName = null;
            resources.ApplyResources(this.lblValue1, "lblValue1");
            this.lblValue1.Font = null;
            this.lblValue1.Name = "lblValue1";
            // 
            // txtReadingOne
            // 
            this.txtReadingOne.AccessibleDescription = null;
            this.txtReadingOne.AccessibleName = null;
            resources.ApplyResources(this.txtReadingOne, "txtReadingOne");
            this.txtReadingOne.BackgroundImage = null;
            this.txtReadingOne.Font = null;
            this.txtReadingOne.Name = "txtReadingOne";
            this.txtReadingOne.ReadOnly = true;
            this.txtReadingOne.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
            // 
            // lblReading1
            // 
            this.lblReading1.AccessibleDescription = null;
            this.lblReading1.AccessibleName = null;
            resources.ApplyResources(this.lblReading1, "lblReading1");
            this.lblReading1.Font = null;
            this.lblReading1.Name = "lblReading1";
            // 
            // lblSensorType
            // 
            this.lblSensorType.AccessibleDescription = null;
            this.lblSensorType.AccessibleName = null;
            resources.ApplyResources(this.lblSensorType, "lblSensorType");
            this.lblSensorType.Font = null;
            this.lblSensorType.Name = "lblSensorType";
            // 
            // AutoCalForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.txtLoggerType);
            this.Controls.Add(this.lblLoggerType);
            this.Controls.Add(this.txtSiteName);
            this.Controls.Add(this.txtSerialNo);
            this.Controls.Add(this.lblSiteName);
            this.Controls.Add(this.lblSerialNo);
            this.Controls.Add(this.btnAutoCal);
            this.Controls.Add(this.groupBox1);
            this.Name = "AutoCalForm";
            this.Load += new System.EventHandler(this.AutoCalForm_Load);
            this.Closed += new System.EventHandler(this.AutoCalForm_Closed);
            this.groupBox1.ResumeLayout(false);
            this.grpAnalogueTwo.ResumeLayout(false);
            this.grpAnalogueTwo.PerformLayout();
            this.grpAnalogueOne.ResumeLayout(false);
            this.grpAnalogueOne.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Scratch unit state shared by PopulateFields, Load and the click handler; each
        /// GetUserUnits call overwrites both fields, so every conversion reloads them from its own
        /// channel first.
        /// </summary>
        private LoggingFunctionEnum m_enMeasType =
            LoggingFunctionEnum.UndefinedLogFunction;
        private DataUnitsType m_objUnits = new DataUnitsType();
        /// <summary>
        /// Expects primeLog to already hold a configuration read from the logger; besides filling
        /// the header boxes and unit labels, it decides per logger type which analogue channels may
        /// be calibrated, and the checkbox states it leaves are what Load and btnAutoCal_Click
        /// test.
        /// </summary>
        private void PopulateFields(ref LoggingFunctionEnum a_enMeasType, ref DataUnitsType a_objUnits)
        {
            bool blnAnalogue1Avail = false;
            bool blnAnalogue2Avail = false;
            txtSerialNo.Text = primeLog.SerialNumber.ToString();
            txtSiteName.Text = primeLog.SiteName;
            enLoggerType enLogger = primeLog.LoggerType;
            txtLoggerType.Text = PLUtility.Instance.IndexToLoggerString((int)enLogger);
            // The two main unit labels start hidden and become visible again only for a channel
            // reported as available.
            lblA1units.Visible = lblA2Units.Visible = false;

            if (primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].ChannelAvailable)
            {
                // a_enMeasType and a_objUnits are the form's own unit fields passed by ref.
                // When analogue 2 is available, they end up holding analogue 2's units.
                primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].GetUserUnits(ref a_enMeasType, ref a_objUnits);
                lblA1units1.Text = lblA1units2.Text = lblA1units.Text = a_objUnits.ShortDescription;
                lblA1units1.Visible = lblA1units2.Visible = lblA1units.Visible = true;
            }
            if (primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)].ChannelAvailable)
            {
                primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)].GetUserUnits(ref a_enMeasType, ref a_objUnits);
                lblA2Units1.Text = lblA2Units2.Text = lblA2Units.Text = a_objUnits.ShortDescription;
                lblA2Units1.Visible = lblA2Units2.Visible = lblA2Units.Visible = true;
            }

            // Any logger type not listed sets neither flag, leaving both boxes unchecked and the
            // calibrate button disabled.
            switch (enLogger)
            {
                case enLoggerType.Poro:
                case enLoggerType.Squirrel:
                case enLoggerType.Turtle:
                    // Only analogue 1 available Poro, Squirrel, Turtle.
                    if (primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].AnaSensor.Sensor.enType == enAnaSensType.daPressure)
                    {
                        blnAnalogue1Avail = true;
                    }
                    break;
                // These types allow analogue 1 without checking its sensor type.
                case enLoggerType.BremsstrahlungLi1meter:
                case enLoggerType.LT16:
                case enLoggerType.SealLogger:
                case enLoggerType.V120PAR:

                    blnAnalogue1Avail = true;
                    break;
                case enLoggerType.RTO15X:
                case enLoggerType.RTO16X:
                    // RT-Os Only analogue 1 and 2  available and may not be pressure sensors
                    if (primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].AnaSensor.Sensor.enType == enAnaSensType.daPressure)
                    {
                        blnAnalogue1Avail = true;
                    }
                    if (primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)].AnaSensor.Sensor.enType == enAnaSensType.daPressure)
                    {
                        blnAnalogue2Avail = true;
                    }
                    break;
                case enLoggerType.DualT:
                    // DualT Only analogue 1 and 2  available and can be pressure sensors
                    blnAnalogue1Avail = blnAnalogue2Avail = true;
                    break;
            }

            // The description is looked up in the shared AnalogueSensor table by the channel's
            // SensorIndex.
            txtSensor1.Text = PLUtility.Instance.AnalogueSensor[primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].AnaSensor.SensorIndex].SensorDescription;
            // Only these three types show a second sensor; for all other types the whole analogue
            // 2 group is hidden.
            if (primeLog.LoggerType == enLoggerType.RTO15X ||
                primeLog.LoggerType == enLoggerType.RTO16X ||
                primeLog.LoggerType == enLoggerType.DualT)
            {
                txtSensor2.Text = PLUtility.Instance.AnalogueSensor[primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)].AnaSensor.SensorIndex].SensorDescription;
            }
            else
            {
                grpAnalogueTwo.Visible = false;
            }

            // Analogue 1 is both checked and locked by its eligibility; analogue 2 only gets its
            // checked state, and its Enabled flag stays as the designer set it.
            chkAnalogue1.Checked = blnAnalogue1Avail;
            chkAnalogue1.Enabled = blnAnalogue1Avail;
            chkAnalogue2.Checked = blnAnalogue2Avail;
            // Non-short-circuit OR on two bools; the button is enabled when at least one channel
            // qualifies.
            btnAutoCal.Enabled = (blnAnalogue1Avail | blnAnalogue2Avail);
        }
        #endregion

        /// <summary>
        /// Shared KeyPress filter for the value and reading boxes; setting Handled to true makes
        /// WinForms discard the key, so a true result from PWKeyPress.Validate rejects the
        /// character.
        /// </summary>
        private void keyFPValidate(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = PWKeyPress.Validate((TextBox)sender, e.KeyChar);
        }

        /// <summary>
        /// Asks the Logger to stop its current operation by raising its AbortClicked flag; does
        /// nothing when no Logger exists.
        /// </summary>
        private void progressControl1_AbortEventHandler(object sender, System.EventArgs e)
        {
            if (primeLog != null)
            {
                primeLog.AbortClicked = true;
            }
        }

        /// <summary>
        /// Creates and shows a window only if none is open, so repeated calls reuse one window; its
        /// title comes from the srAutoCal resource.
        /// </summary>
        private void ShowProgressDialog()
        {
            if (m_ProgressFrm == null)
            {
                m_ProgressFrm = new ProgressForm();
                m_ProgressFrm.SubTitleOnOff = false;
                m_ProgressFrm.Title = resourceManager.GetString("srAutoCal");
                m_ProgressFrm.Show();
            }

        }

        /// <summary>
        /// Clears the field even when no window was open, so the next ShowProgressDialog builds a
        /// fresh one.
        /// </summary>
        private void CloseProgressDialog()
        {
            if (m_ProgressFrm != null)
            {
                m_ProgressFrm.CloseEx();
            }

            m_ProgressFrm = null;
        }

        /// <summary>
        /// Runs the read phase. Errors are logged rather than rethrown, and because the catch
        /// swallows them the progress window is closed after the try block whether or not one
        /// occurred.
        /// </summary>
        private void AutoCalForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                int intAutoCal = 0;
                int intIndex = 0;
                bool blnOk = false;
                double douCalVal = 0;
                double douUnCalVal = 0;

                // Cancel skips the read and the warning, so m_blnCloseForm stays true and the
                // reading boxes stay empty.
                if (MessageBox.Show(resourceManager.GetString("srPleaseconnectlogger"), resourceManager.GetString("srReadConfiguration"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    ShowProgressDialog();
                    // A new Logger is built so the configuration is read fresh on each load, and
                    // it is subscribed to HandleProgress like the constructor's instance.
                    primeLog = new Logger(m_objSerialPortSettings);
                    primeLog.ProgressBarUpdate += new Logger.ProgressBarUpdateEventHandler(HandleProgress);
                    // Any result other than CommSuccess skips both channels and the Disconnect
                    // call, leading straight to the warning.
                    if (primeLog.ReadConfig(false, PWAutoDial.AutoDialInProgress) ==
                        enComms.CommSuccess)
                    {

                        Channel objChannel =
                            this.primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)];
                        // A channel qualifies only if it is available, carries a pressure sensor,
                        // has a positive measurement interval on the event or wave logger, and has
                        // at least one of those two logging functions not disabled.
                        if (objChannel.ChannelAvailable && objChannel.AnaSensor.Sensor.enType == enAnaSensType.daPressure)
                        {
                            if (objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enEventLogger)].MeasurementInterval > 0 ||
                                objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enWaveLogger)].MeasurementInterval > 0)
                            {
                                if (objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enEventLogger)].LoggingMode != enLogFuncMode.disabled ||
                                    objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enWaveLogger)].LoggingMode != enLogFuncMode.disabled)
                                {
                                    // The fields, including the checkboxes, are filled only when
                                    // analogue 1 qualifies, and m_blnCloseForm is cleared at the
                                    // same point.
                                    PopulateFields(ref this.m_enMeasType, ref this.m_objUnits);
                                    m_blnCloseForm = false;
                                    // Reads the auto-zero value for channel 0 into intAutoCal,
                                    // which both CalPressureValue calls below take as input.
                                    primeLog.ReadAutoZero(0, ref intAutoCal);
                                    //  Analogue 1
                                    if (chkAnalogue1.Checked == true)
                                    {
                                        intIndex = Convert.ToInt32(enChanNum.Analogue1);
                                        primeLog.LoggChannel[intIndex].GetUserUnits(ref m_enMeasType, ref m_objUnits);
                                        // Uncalibrated reading: CalPressureValue with both flags
                                        // false, converted from the base units of the measurement
                                        // type into the channel's user units and shown with two
                                        // decimals, so 12.5 becomes 12.50 in a culture using a
                                        // decimal point.
                                        douUnCalVal = DataUnitsType.ConvertUnits(
                                                        (primeLog.LoggChannel[intIndex].CalPressureValue(intAutoCal, false, false)),
                                                        DataUnitsType.GetPrimeLogBaseUnits(m_enMeasType), m_objUnits);
                                        txtReadingOne.Text = douUnCalVal.ToString("F2");
                                        // The same conversion with both flags true gives the
                                        // calibrated value shown as the current reading.
                                        douCalVal = DataUnitsType.ConvertUnits(
                                                    (primeLog.LoggChannel[intIndex].CalPressureValue(intAutoCal, true, true)),
                                                    DataUnitsType.GetPrimeLogBaseUnits(m_enMeasType), m_objUnits);
                                        txtCurrentReadingOne.Text = douCalVal.ToString("F2");
                                    }
                                    // Set once the channel qualifies, even when its checkbox is
                                    // off.
                                    blnOk = true;
                                }
                            }                           
                        }
                        //  Analogue 2
                        douCalVal = 0;
                        // Analogue 2 is tested independently of analogue 1; if it qualifies,
                        // intAutoCal is reused and refilled with channel 1's auto-zero value.
                        objChannel = this.primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)];
                        if (objChannel.ChannelAvailable && objChannel.AnaSensor.Sensor.enType == enAnaSensType.daPressure)
                        {
                            if (objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enEventLogger)].MeasurementInterval > 0 ||
                                objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enWaveLogger)].MeasurementInterval > 0)
                            {
                                if (objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enEventLogger)].LoggingMode != enLogFuncMode.disabled ||
                                    objChannel.m_objLoggerData[Convert.ToInt32(enLogFuncType.enWaveLogger)].LoggingMode != enLogFuncMode.disabled)
                                {
                                    primeLog.ReadAutoZero(1, ref intAutoCal);
                                    //  Analogue 2
                                    if (chkAnalogue2.Checked == true)
                                    {
                                        intIndex = Convert.ToInt32(enChanNum.Analogue2);
                                        primeLog.LoggChannel[intIndex].GetUserUnits(ref m_enMeasType, ref m_objUnits);
                                        douUnCalVal = DataUnitsType.ConvertUnits(
                                                        (primeLog.LoggChannel[intIndex].CalPressureValue(intAutoCal, false, false)),
                                                        DataUnitsType.GetPrimeLogBaseUnits(m_enMeasType), m_objUnits);
                                        txtReadingTwo.Text = douUnCalVal.ToString("F2");

                                        douCalVal = DataUnitsType.ConvertUnits(
                                                        (primeLog.LoggChannel[intIndex].CalPressureValue(intAutoCal, true, true)),
                                                        DataUnitsType.GetPrimeLogBaseUnits(m_enMeasType), m_objUnits);
                                        txtCurrentReadingTwo.Text = douCalVal.ToString("F2");
                                    }
                                    blnOk = true;
                                }
                            }
                        }

                        // Disconnects after both channels have been read; the click handler later
                        // calls AutoCal and SetEvents on this same Logger.
                        primeLog.Disconnect(false);
                    }
                    // Warns when neither channel qualified or the configuration read failed.
                    if (blnOk == false)
                    {
                        MessageBox.Show(resourceManager.GetString("srCantPerform"), resourceManager.GetString("srError"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }

            }
            catch (Exception excp)
            {
                // The exception is logged and swallowed, so execution continues to
                // CloseProgressDialog.
                CLPrimeLog.LogError(this, excp);
            }

            CloseProgressDialog();

        }

        /// <summary>
        /// Maps each Logger progress event onto the progress window; count values go through
        /// Convert.ToInt32, and an Increment event calls the window's Increment.
        /// </summary>
        public void HandleProgress(
                        object sender,
                        ProgressBarUpdateEventArgs e)
        {
            // Events arriving while no window is open are ignored.
            if (m_ProgressFrm == null)
                return;

            switch (e.ProgressType)
            {
                case enProgressType.Message:
                    m_ProgressFrm.Message = e.ProgressValue;
                    break;
                case enProgressType.NoOfItems:
                    m_ProgressFrm.NoOfItems = Convert.ToInt32(e.ProgressValue);
                    break;
                case enProgressType.MaxItems:
                    m_ProgressFrm.MaxItems = Convert.ToInt32(e.ProgressValue);
                    break;
                case enProgressType.Increment:
                    m_ProgressFrm.Increment();
                    break;
                default:
                    break;
            }
        }

        private void btnAutoCal_Click(object sender, System.EventArgs e)
        {
            try
            {
                ShowProgressDialog();
                double douCalAmount = 0;
                double douCalPressure = 0;
                if (chkAnalogue1.Checked == true)
                {
                    m_ProgressFrm.MaxItems = 1;
                    m_ProgressFrm.Value = 0;
                    m_ProgressFrm.Message = resourceManager.GetString("srPresAutocal");

                    // An empty target value counts as zero. Worked example: a reading of 12.50
                    // with a target of 10.00 gives 2.50 in the channel's user units, and with no
                    // target the whole 12.50 is used.
                    if ((txtValueOne.Text == ""))
                    {
                        douCalAmount = Convert.ToDouble(txtReadingOne.Text) - (0);
                    }
                    else
                    {
                        douCalAmount = Convert.ToDouble(txtReadingOne.Text) - Convert.ToDouble(txtValueOne.Text);
                    }

                    // The difference is converted in analogue 1's own units.
                    primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].GetUserUnits(ref m_enMeasType, ref m_objUnits);
                    // Converts the difference from user units back to base units, the reverse
                    // direction of the conversions done in Load.
                    douCalPressure = DataUnitsType.ConvertUnits(douCalAmount, m_objUnits, DataUnitsType.GetPrimeLogBaseUnits(m_enMeasType));
                    // UnCalPressureValue turns the base-unit difference into the value stored,
                    // narrowed to float, as the sensor's Offset.
                    primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].AnaSensor.Sensor.Offset = (float)primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue1)].UnCalPressureValue(douCalPressure, false, false);

                    // AutoCal is called after the new Offset is in place, then SetEvents for
                    // channel 0, the same number used with ReadAutoZero on load.
                    primeLog.AutoCal(Convert.ToInt32(enChanNum.Analogue1), primeLog, false);
                    primeLog.SetEvents(0, true);

                }
                // Analogue 2 repeats the same steps with its own reading, target and units, and
                // the progress counters are reset for it.
                if (chkAnalogue2.Checked == true)
                {
                    m_ProgressFrm.MaxItems = 1;
                    m_ProgressFrm.Value = 0;
                    m_ProgressFrm.Message = resourceManager.GetString("srPresAutocal");
                    if ((txtValueTwo.Text == ""))
                    {
                        douCalAmount = (Convert.ToDouble(txtReadingTwo.Text) - 0);
                    }
                    else
                    {
                        douCalAmount = (Convert.ToDouble(txtReadingTwo.Text) - Convert.ToDouble(txtValueTwo.Text));
                    }

                    primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)].GetUserUnits(ref m_enMeasType, ref m_objUnits);
                    douCalPressure = DataUnitsType.ConvertUnits(douCalAmount, m_objUnits, DataUnitsType.GetPrimeLogBaseUnits(m_enMeasType));
                    primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)].AnaSensor.Sensor.Offset = (float)primeLog.LoggChannel[Convert.ToInt32(enChanNum.Analogue2)].UnCalPressureValue(douCalPressure, false, false);

                    primeLog.AutoCal(Convert.ToInt32(enChanNum.Analogue2), primeLog, false);
                    primeLog.SetEvents(1, true);
                }

                // Reached only if every checked channel was processed without an exception.
                this.Close();
            }
            catch (Exception excp)
            {
                CLPrimeLog.LogError(this, excp);
            }

            // Runs after Close as well, so the progress window is closed even when an exception
            // was logged.
            CloseProgressDialog();

        }

        /// <summary>
        /// When the form closes, re-enables the m_objProgram and m_objReadback objects held by
        /// CLPrimeLog.
        /// </summary>
        private void AutoCalForm_Closed(object sender, System.EventArgs e)
        {
            CLPrimeLog.m_objProgram.Enabled = true;
            CLPrimeLog.m_objReadback.Enabled = true;
        }
    }
}
