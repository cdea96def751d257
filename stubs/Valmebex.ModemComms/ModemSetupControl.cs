// Stand-in for Valmebex.ModemComms' ModemSetupControl: the "PrimeLog" property page on which the
// user picks the serial port (COM1..COM16), the modem line, cable or dial-up, and alarm receive.
// It shows the settings it was built with; the GetNew* methods put what is picked into them.
using System.Drawing;
using System.Windows.Forms;
using Valmebex.SerialComms;

namespace Valmebex.ModemComms
{
    public class ModemSetupControl : UserControl
    {
        private const int MaxComPort = 16;

        private readonly SerialPortSettings m_objSerialPortSettings;
        private readonly ModemPortSettings m_objModemPortSettings;

        private readonly RadioButton m_radCable = new RadioButton();
        private readonly RadioButton m_radDialup = new RadioButton();
        private readonly ComboBox m_cboSerialPort = new ComboBox();
        private readonly ComboBox m_cboModem = new ComboBox();
        private readonly CheckBox m_chkAlarmReceive = new CheckBox();

        public ModemSetupControl(bool a_blnAlarmReceive, enCommsSettings a_enCommsSettings, ModemPortSettings a_objModemPortSettings, SerialPortSettings a_objSerialPortSettings)
        {
            m_objSerialPortSettings = a_objSerialPortSettings;
            m_objModemPortSettings = a_objModemPortSettings;
            BuildControls();

            // Connection type
            m_radDialup.Checked = a_enCommsSettings == enCommsSettings.Modem;
            m_radCable.Checked = !m_radDialup.Checked;

            // Serial port: item i is COM(i+1)
            for (int i = 1; i <= MaxComPort; i++)
                m_cboSerialPort.Items.Add("COM" + i);
            if (a_objSerialPortSettings != null && a_objSerialPortSettings.Port >= 1 && a_objSerialPortSettings.Port <= MaxComPort)
                m_cboSerialPort.SelectedIndex = a_objSerialPortSettings.Port - 1;

            // Modem lines: the valid lines; the one named by the settings is selected
            string strDevice = a_objModemPortSettings != null ? a_objModemPortSettings.DeviceName : null;
            foreach (Line objLine in ModemPort.Lines)
            {
                if (!objLine.LineValid)
                    continue;
                int intIndex = m_cboModem.Items.Add(objLine);
                if (objLine.LineName == strDevice)
                    m_cboModem.SelectedIndex = intIndex;
            }
            if (m_cboModem.SelectedIndex < 0 && m_cboModem.Items.Count > 0)
                m_cboModem.SelectedIndex = 0;

            m_chkAlarmReceive.Checked = a_blnAlarmReceive;
        }

        private void BuildControls()
        {
            SuspendLayout();
            Size = new Size(360, 190);

            GroupBox grpConnection = new GroupBox();
            grpConnection.Text = "Connection";
            grpConnection.SetBounds(8, 8, 344, 70);
            m_radCable.Text = "Cable (serial port)";
            m_radCable.SetBounds(12, 18, 320, 22);
            m_radDialup.Text = "Dial-up (modem)";
            m_radDialup.SetBounds(12, 42, 320, 22);
            grpConnection.Controls.Add(m_radCable);
            grpConnection.Controls.Add(m_radDialup);

            Label lblSerialPort = new Label();
            lblSerialPort.Text = "Serial port:";
            lblSerialPort.SetBounds(12, 90, 100, 21);
            lblSerialPort.TextAlign = ContentAlignment.MiddleLeft;
            m_cboSerialPort.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cboSerialPort.SetBounds(120, 90, 120, 21);

            Label lblModem = new Label();
            lblModem.Text = "Modem:";
            lblModem.SetBounds(12, 120, 100, 21);
            lblModem.TextAlign = ContentAlignment.MiddleLeft;
            m_cboModem.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cboModem.SetBounds(120, 120, 230, 21);

            m_chkAlarmReceive.Text = "Receive alarms";
            m_chkAlarmReceive.SetBounds(12, 152, 200, 24);

            Controls.Add(grpConnection);
            Controls.Add(lblSerialPort);
            Controls.Add(m_cboSerialPort);
            Controls.Add(lblModem);
            Controls.Add(m_cboModem);
            Controls.Add(m_chkAlarmReceive);
            ResumeLayout(false);
        }

        /// <summary>The serial settings given, with the picked port (new settings when none were given).
        /// The settings objects are shared: a logger built with them uses the picked port.</summary>
        public SerialPortSettings GetNewSerialSettings()
        {
            SerialPortSettings objSettings = m_objSerialPortSettings
                ?? new SerialPortSettings(0, BaudRate.BaudRate19200, Parity.None, 8, StopBits.One, FlowControl.None);
            if (m_cboSerialPort.SelectedIndex >= 0)
                objSettings.Port = (byte)(m_cboSerialPort.SelectedIndex + 1);
            return objSettings;
        }

        /// <summary>The modem settings given, with the picked line as CurrentLine and its name as DeviceName.</summary>
        public ModemPortSettings GetNewModemSettings()
        {
            ModemPortSettings objSettings = m_objModemPortSettings ?? new ModemPortSettings();
            Line objLine = m_cboModem.SelectedItem as Line;
            if (objLine != null)
            {
                objSettings.CurrentLine = objLine;
                objSettings.DeviceName = objLine.LineName;
            }
            return objSettings;
        }

        /// <summary>True when dial-up (modem) is picked, false for the cable.</summary>
        public bool GetModemSettings()
        {
            return m_radDialup.Checked;
        }

        public bool AlarmReceive
        {
            get { return m_chkAlarmReceive.Checked; }
            set { m_chkAlarmReceive.Checked = value; }
        }
    }
}
