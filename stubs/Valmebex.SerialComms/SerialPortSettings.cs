// Stand-in for Valmebex.SerialComms' SerialPortSettings and its enums: the settings of the serial
// port (port number, baud rate, parity, data bits, stop bits, flow control) through which a logger
// is reached over a cable, and enCommsSettings, the choice between cable and modem.
namespace Valmebex.SerialComms
{
    /// <summary>Settings of one serial port. Port is the COM number (1 = COM1, 0 = none).</summary>
    public class SerialPortSettings
    {
        private byte m_bytPort;
        private readonly BaudRate m_enBaudRate;
        private readonly Parity m_enParity;
        private readonly int m_intDataBits;
        private readonly StopBits m_enStopBits;
        private readonly FlowControl m_enFlowControl;

        public SerialPortSettings(byte a_bytPort, BaudRate a_enBaudRate, Parity a_enParity, int a_intDataBits, StopBits a_enStopBits, FlowControl a_enFlowControl)
        {
            m_bytPort = a_bytPort;
            m_enBaudRate = a_enBaudRate;
            m_enParity = a_enParity;
            m_intDataBits = a_intDataBits;
            m_enStopBits = a_enStopBits;
            m_enFlowControl = a_enFlowControl;
        }

        /// <summary>COM port number (1 = COM1).</summary>
        public byte Port
        {
            get { return m_bytPort; }
            set { m_bytPort = value; }
        }

        public BaudRate BaudRate { get { return m_enBaudRate; } }
        public Parity Parity { get { return m_enParity; } }
        public int DataBits { get { return m_intDataBits; } }
        public StopBits StopBits { get { return m_enStopBits; } }
        public FlowControl FlowControl { get { return m_enFlowControl; } }
    }

    /// <summary>Line speed; the value is the speed in bits per second.</summary>
    public enum BaudRate
    {
        BaudRate1200 = 1200,
        BaudRate2400 = 2400,
        BaudRate4800 = 4800,
        BaudRate9600 = 9600,
        BaudRate19200 = 19200,
        BaudRate38400 = 38400,
        BaudRate57600 = 57600,
        BaudRate115200 = 115200,
    }

    public enum Parity
    {
        None,
        Odd,
        Even,
        Mark,
        Space,
    }

    public enum StopBits
    {
        One,
        OnePointFive,
        Two,
    }

    public enum FlowControl
    {
        None,
        XonXoff,
        RtsCts,
    }

    /// <summary>
    /// How loggers are reached. The cable and the modem are each known by several names in the
    /// callers, so the names of one choice share its value: Serial = Hardware (cable),
    /// Modem = Dialup = IDirect (modem). Stored by name in the host's config file.
    /// </summary>
    public enum enCommsSettings
    {
        Serial = 0,
        Hardware = Serial,
        Modem = 1,
        Dialup = Modem,
        IDirect = Modem,
    }
}
