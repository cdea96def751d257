// Stand-in for DalleRex.PrimeLogControl's Logger, model part: one logger's setup (header, the channel
// array laid out per logger type, digital outputs, chlorine values), the read-back range and the event
// log, and the calculations on them. The comms methods and the simulated device are in Logger.Device.cs.
using System;
using System.Collections;
using DalleRex.CommonData;
using Valmebex.ModemComms;
using Valmebex.SerialComms;

namespace DalleRex.PrimeLogControl
{
    [Serializable]
    public partial class Logger
    {
        /// <summary>Marks a value that the logger did not supply.</summary>
        public const float FLOAT_NO_VALUE = -99999f;
        /// <summary>Readings the logger's memory holds, shared by the logging functions that log.</summary>
        public const long MEMORY_READINGS = 100000;

        [NonSerialized] enCommsSettings m_enCommsSettings;
        [NonSerialized] SerialPortSettings m_objSerialPortSettings;
        [NonSerialized] ModemPortSettings m_objModemPortSettings;
        [NonSerialized] bool m_blnHasComms;
        [NonSerialized] EventLog m_objEventLog = new EventLog();

        Channel[] m_arrChannels;
        DigitalOutput[] m_arrDigOutput;
        string[] m_arrPhoneNumbersToDial = { "", "", "", "" };
        int m_intChannels;

        /// <summary>A logger with no comms link (used as a setup holder).</summary>
        public Logger()
        {
            SiteName = ThisPhoneNumber = Notes = TestName = Node = DMA = GridRefEast = GridRefNorth = "";
            LayOut(enLoggerType.LoggerZero);
        }
        /// <summary>The logger on a serial port (cable).</summary>
        public Logger(SerialPortSettings a_objSerialPortSettings)
            : this(enCommsSettings.Serial, a_objSerialPortSettings, null) { }
        /// <summary>A logger reached over the modem.</summary>
        public Logger(ModemPortSettings a_objModemPortSettings)
            : this(enCommsSettings.Modem, null, a_objModemPortSettings) { }
        public Logger(enCommsSettings a_enCommsSettings, SerialPortSettings a_objSerialPortSettings, ModemPortSettings a_objModemPortSettings)
            : this()
        {
            m_enCommsSettings = a_enCommsSettings;
            m_objSerialPortSettings = a_objSerialPortSettings;
            m_objModemPortSettings = a_objModemPortSettings;
            m_blnHasComms = true;
        }

        #region events
        public delegate void IdleEventHandler(object sender);
        public delegate void ConnectEventHandler(object sender, ModemStatusEventArgs e);
        public delegate void DiallingEventHandler(object sender, ModemStatusEventArgs e);
        public delegate void DisconnectEventHandler(object sender);
        public delegate void SendReceiveEventHandler(object sender, ModemStatusEventArgs e);
        public delegate void ProgressBarUpdateEventHandler(object sender, ProgressBarUpdateEventArgs e);
        public delegate void LoggingFunctionReadHandler(object sender, LoggingFunction e);

        [field: NonSerialized] public event IdleEventHandler Idle;
        [field: NonSerialized] public event ConnectEventHandler Connected;
        [field: NonSerialized] public event DiallingEventHandler Dialling;
        [field: NonSerialized] public event DisconnectEventHandler Disconnected;
        [field: NonSerialized] public event SendReceiveEventHandler SendReceive;
        [field: NonSerialized] public event ProgressBarUpdateEventHandler ProgressBarUpdate;
        /// <summary>Subscribed by ReadbackForm; never raised by this stand-in (see ReadBack).</summary>
        [field: NonSerialized] public event LoggingFunctionReadHandler DataRead;
        #endregion

        #region header
        public uint SerialNumber { get; set; }
        public string SiteName { get; set; }
        /// <summary>The logger's own phone number (the number dialled over the modem).</summary>
        public string ThisPhoneNumber { get; set; }
        /// <summary>The four numbers the logger dials out to.</summary>
        public string[] PhoneNumbersToDial { get { return m_arrPhoneNumbersToDial; } }
        public string Notes { get; set; }
        public string TestName { get; set; }
        public string Node { get; set; }
        public string DMA { get; set; }
        public string GridRefEast { get; set; }
        public string GridRefNorth { get; set; }
        public bool NewConfig { get; set; }
        /// <summary>Channel count given by a stored setup file.</summary>
        public int Channels { set { m_intChannels = value; } }
        public enLoggerType LoggerType { get; set; }
        public enModemType ModemType { get; set; }
        public enSync Synchronise { get; set; }
        public enDialType DialType { set; private get; }
        /// <summary>True once the setup has been read from (or made for) a logger.</summary>
        public bool ConfigValid { get; set; }
        public int MaxPrimeLogChannels { get { return m_arrChannels.Length; } }
        public Channel[] LoggChannel { get { return m_arrChannels; } }
        public DigitalOutput[] DigOutput { get { return m_arrDigOutput; } }
        public double ChlorineGain { get; set; }
        public double ChlorineDefaultOffsetV { get; set; }
        public double ChlorineDefaultOffsetMgL { get; set; }
        public double ChlorineSpanV { get; set; }
        public enSync m_enUpdateClock;
        public bool m_bolAutoZero1;
        public bool m_bolAutoZero2;
        public int m_intTimeBandSecs;
        #endregion

        /// <summary>Events read back from the logger (and system events written to it).</summary>
        public EventLog EventLog { get { return m_objEventLog; } }
        /// <summary>Read-back range in Julian seconds; 0 = open end.</summary>
        public long Start { set; private get; }
        public long End { set; private get; }
        /// <summary>Julian time of the logger's last read-back.</summary>
        public long LastRead { get; private set; }

        /// <summary>Lays out the channel array and outputs for a logger type. Setting the type the logger
        /// already has keeps the setup; another type starts from an empty setup of that type.</summary>
        public void SetLoggerType(enLoggerType a_enLoggerType)
        {
            if (a_enLoggerType == LoggerType && m_arrChannels != null)
                return;
            LayOut(a_enLoggerType);
        }

        void LayOut(enLoggerType a_enLoggerType)
        {
            sLoggerType objType = PLUtility.Instance.LoggerType[(int)a_enLoggerType];
            LoggerType = a_enLoggerType;
            m_arrChannels = new Channel[PLUtility.MAX_CHANNELS];
            for (int i = 0; i < m_arrChannels.Length; i++)
            {
                m_arrChannels[i] = new Channel(PLUtility.ChannelTypeOfSlot(i), (enChanNum)i);
                m_arrChannels[i].ChannelAvailable = (objType.ChannelConfig & (1 << i)) != 0;
            }
            if (objType.InternalSensor)
                m_arrChannels[(int)enChanNum.PrimePlusAnaOn1].AnaSensor.SensorInternal = true;
            m_arrDigOutput = new DigitalOutput[(int)enDigOut.eDigOut4];
            for (int i = 0; i < m_arrDigOutput.Length; i++)
            {
                m_arrDigOutput[i] = new DigitalOutput();
                m_arrDigOutput[i].OutputAvailable = (objType.OutputConfig & (1 << i)) != 0;
            }
        }

        /// <summary>Value of a raw A/D count of a channel: the calibrated head through the channel's
        /// application (e.g. a weir's flow); a digital channel's count is returned as it is.</summary>
        public double CalibrateValue(Channel a_objChannel, int a_intCVR, uint a_uintCount)
        {
            if (a_objChannel.AnaSensor == null)
                return a_uintCount;
            double dblHead = a_objChannel.AnaSensor.CalAnalogueValue(a_uintCount, true, true);
            AnalogueApplication objApp = a_objChannel.AnaSensor.Application;
            return objApp == null ? dblHead : objApp.FromHead(dblHead);
        }

        /// <summary>Readings a logging function can store before the memory is full: the memory is shared
        /// equally by the logging functions that log (this one counted whatever its mode).</summary>
        public long CalcStopWhenFullMemory(int a_intChannel, int a_intLoggingFunction, bool a_blnForceCyclicTime)
        {
            long lngActive = 1;
            for (int i = 0; i < m_arrChannels.Length; i++)
            {
                if (!m_arrChannels[i].ChannelAvailable) continue;
                for (int j = 0; j < m_arrChannels[i].m_objLoggerData.Length; j++)
                {
                    if (i == a_intChannel && j == a_intLoggingFunction) continue;
                    LoggerData objData = m_arrChannels[i].m_objLoggerData[j];
                    if (objData.LoggingMode != enLogFuncMode.NoLogging && objData.MeasurementInterval != 0)
                        lngActive++;
                }
            }
            return MEMORY_READINGS / lngActive;
        }

        /// <summary>The blocks of the last read-back, one per channel logging function with readings;
        /// analogue channels are named a_strAnalogueName and their number.</summary>
        public ArrayList GetLogData(ReadingsTypeEnum[] a_enReadingsTypes, string a_strAnalogueName)
        {
            ArrayList arrData = new ArrayList();
            foreach (ReadBlock objBlock in m_arrBlocks)
            {
                if (m_arrChannels[objBlock.Channel].ChannelType == enChanType.Analogue && !string.IsNullOrEmpty(a_strAnalogueName))
                    objBlock.Data.ChannelName = string.Format("{0} {1}", a_strAnalogueName, objBlock.Channel + 1);
                arrData.Add(objBlock.Data);
            }
            return arrData;
        }

        /// <summary>ReadingsType of a logging function slot (as the site setup names it).</summary>
        static ReadingsTypeEnum SlotReadingsType(int a_intSlot)
        {
            switch ((enLogFuncType)a_intSlot)
            {
                case enLogFuncType.Total: return ReadingsTypeEnum.Totalizer;
                case enLogFuncType.FlowRate: return ReadingsTypeEnum.Level;
                case enLogFuncType.Raw: return ReadingsTypeEnum.SensorReadings;
                default: return ReadingsTypeEnum.Flow;
            }
        }

        void RaiseProgress(enProgressType a_enType, string a_strValue)
        {
            if (ProgressBarUpdate != null)
                ProgressBarUpdate(this, new ProgressBarUpdateEventArgs(a_enType, a_strValue));
        }
    }
}
