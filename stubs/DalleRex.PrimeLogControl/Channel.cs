// Stand-in for DalleRex.PrimeLogControl's channel model: a logger channel (Channel) with its sensor,
// application and logging function slots (LoggerData, indexed by enLogFuncType), their events
// (Event) and the logger's digital outputs (DigitalOutput).
using System;
using System.Runtime.Serialization;
using DalleRex.CommonData;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl.Sensors;

namespace DalleRex.PrimeLogControl
{
    [Serializable]
    public class Channel
    {
        /// <summary>Number of logging function slots (enLogFuncType Primary, FlowRate, Derived2, Total).</summary>
        public const int LOGGING_FUNCTIONS = 4;

        public Channel(enChanType a_enChanType, enChanNum a_enChanNum)
        {
            ChannelType = a_enChanType;
            ChannelNum = (int)a_enChanNum;
            CurrentValue = CurrentTotal = Logger.FLOAT_NO_VALUE;
            int intApp = ApplicationValue;
            m_objLoggerData = new LoggerData[LOGGING_FUNCTIONS];
            for (int i = 0; i < LOGGING_FUNCTIONS; i++)
                m_objLoggerData[i] = new LoggerData((enLogFuncType)i, a_enChanNum, intApp);
            MeasType = m_objLoggerData[(int)enLogFuncType.Primary].MeasurementType;
        }

        enChanType m_enChanType;
        /// <summary>A digital channel has a DigSensor (AnaSensor null), an analogue one an AnaSensor
        /// (DigSensor null); setting the type gives the channel the sensor of that type.</summary>
        public enChanType ChannelType
        {
            get { return m_enChanType; }
            set
            {
                m_enChanType = value;
                if (value == enChanType.Digital)
                {
                    if (DigSensor == null) DigSensor = new DigitalSensor();
                    AnaSensor = null;
                }
                else if (value == enChanType.Analogue)
                {
                    if (AnaSensor == null) AnaSensor = new AnalogueSensor();
                    DigSensor = null;
                }
            }
        }
        public bool ChannelAvailable { get; set; }
        /// <summary>Slot of this channel in Logger.LoggChannel (= enChanNum).</summary>
        public int ChannelNum { get; set; }
        /// <summary>Sensor type index as set by a stored setup.</summary>
        public int SensorType { get; set; }
        public LoggingFunctionEnum MeasType { get; set; }
        public DigitalSensor DigSensor { get; private set; }
        public AnalogueSensor AnaSensor { get; private set; }
        public LoggerData[] m_objLoggerData;
        /// <summary>Last value read by Logger.ReadCurrentValues (FLOAT_NO_VALUE when none).</summary>
        public double CurrentValue { get; internal set; }
        public double CurrentTotal { get; internal set; }

        int ApplicationValue
        {
            get
            {
                if (DigSensor != null) return (int)DigSensor.ApplicationInt;
                if (AnaSensor != null) return (int)AnaSensor.ApplicationInt;
                return 0;
            }
        }

        /// <summary>Sets what the channel measures; each slot gets its measurement type (the Total slot the
        /// matching total) and, when that type changes, its base units.</summary>
        public void SetMeasType(LoggingFunctionEnum a_enMeasType)
        {
            MeasType = a_enMeasType;
            for (int i = 0; i < m_objLoggerData.Length; i++)
            {
                LoggingFunctionEnum enType = i == (int)enLogFuncType.Total
                    ? PLUtility.TotalType(ChannelType, ApplicationValue) : a_enMeasType;
                m_objLoggerData[i].SetMeasurementType(enType);
            }
        }

        /// <summary>Sets the application (enDigApp value for a digital channel, enAnaApp value for an
        /// analogue one) and gives the sensor an application object of the matching class.</summary>
        public void SetApplication(int a_intApplication)
        {
            if (DigSensor != null)
            {
                CmdHostDigitalInfo.enDigApp enApp = (CmdHostDigitalInfo.enDigApp)a_intApplication;
                DigitalApplication objApp = PLUtility.NewDigitalApplication(enApp);
                if (DigSensor.Application == null || DigSensor.Application.GetType() != objApp.GetType())
                    DigSensor.Application = objApp;
                DigSensor.ApplicationInt = enApp;
            }
            else if (AnaSensor != null)
            {
                enAnaApp enApp = (enAnaApp)a_intApplication;
                AnalogueApplication objApp = PLUtility.NewAnalogueApplication(enApp);
                if (AnaSensor.Application == null || AnaSensor.Application.GetType() != objApp.GetType())
                    AnaSensor.Application = objApp;
                AnaSensor.ApplicationInt = enApp;
            }
        }

        /// <summary>The channel's measurement type and the units of its primary logging function
        /// (base units when none are set).</summary>
        public void GetUserUnits(ref LoggingFunctionEnum a_enMeasType, ref DataUnitsType a_objUnits)
        {
            a_enMeasType = MeasType;
            DataUnitsType objUnits = m_objLoggerData[(int)enLogFuncType.Primary].MeasurementUnits;
            if (objUnits == null || (DataUnitsEnum)objUnits == DataUnitsEnum.NONE)
                objUnits = DataUnitsType.GetPrimeLogBaseUnits(MeasType);
            a_objUnits = objUnits;
        }

        public bool Derived(enLogFuncType a_enLogFuncType)
        {
            if (DigSensor != null)
                return DigSensor.Application != null && DigSensor.Application.Derived(a_enLogFuncType);
            if (AnaSensor != null)
                return AnaSensor.Application != null && AnaSensor.Application.Derived(a_enLogFuncType);
            return false;
        }

        /// <summary>Value register (CVR) of one of this channel's logging functions.</summary>
        public int GetLoggingFuncCVR(int a_intLoggingFunction)
        {
            return PLUtility.Instance.ChannelToCVR((enChanNum)ChannelNum, (enLogFuncType)a_intLoggingFunction);
        }

        /// <summary>Raw A/D count to base units with the sensor's range, offset (a_blnOffset) and gain (a_blnGain).</summary>
        public double CalPressureValue(int a_intRaw, bool a_blnOffset, bool a_blnGain)
        {
            return AnaSensor.Sensor.Calibrate(a_intRaw, a_blnOffset, a_blnGain);
        }

        /// <summary>Inverse of CalPressureValue: base units to a raw A/D count.</summary>
        public double UnCalPressureValue(double a_dblValue, bool a_blnOffset, bool a_blnGain)
        {
            return AnaSensor.Sensor.UnCalibrate(a_dblValue, a_blnOffset, a_blnGain);
        }

        /// <summary>As CalPressureValue, in the units of the value register (CVR3 = base units x 1000).</summary>
        public double CalValue(int a_intRaw, bool a_blnOffset, bool a_blnGain, eCVRNumber a_enCVR)
        {
            return CalPressureValue(a_intRaw, a_blnOffset, a_blnGain) * CvrFactor(a_enCVR);
        }

        /// <summary>Inverse of CalValue.</summary>
        public double UnCalValue(double a_dblValue, bool a_blnOffset, bool a_blnGain, eCVRNumber a_enCVR)
        {
            return UnCalPressureValue(a_dblValue / CvrFactor(a_enCVR), a_blnOffset, a_blnGain);
        }

        static double CvrFactor(eCVRNumber a_enCVR)
        {
            return a_enCVR == eCVRNumber.CVR3 ? 1000.0 : 1.0;
        }
    }

    /// <summary>One logging function slot of a channel: mode, interval, measurement type, units and events.</summary>
    [Serializable]
    public class LoggerData
    {
        [NonSerialized] DataUnitsType m_objUnits;
        DataUnitsEnum m_enUnits;

        /// <summary>A slot of a_enChanNum's channel, with the measurement type that its application gives
        /// and that type's base units; logging off; events not set.</summary>
        public LoggerData(enLogFuncType a_enLogFuncType, enChanNum a_enChanNum, int a_intApplication)
        {
            LoggingFunctionType = a_enLogFuncType;
            ChannelNumber = a_enChanNum;
            LoggingMode = PhantomLoggingMode = enLogFuncMode.NoLogging;
            enChanType enChanType = PLUtility.ChannelTypeOfSlot((int)a_enChanNum);
            SetMeasurementType(a_enLogFuncType == enLogFuncType.Total
                ? PLUtility.TotalType(enChanType, a_intApplication)
                : PLUtility.MeasTypeOfApplication(enChanType, a_intApplication));
            mEvent = new Event[(int)enEventNum.MAX_EVENTS];
            for (int i = 0; i < mEvent.Length; i++)
                mEvent[i] = new Event();
        }

        public enLogFuncType LoggingFunctionType { get; set; }
        public enChanNum ChannelNumber { get; set; }
        public enLogFuncMode LoggingMode { get; set; }
        public string LoggingModeDescription { get { return PLUtility.LoggingModeText(LoggingMode); } }
        public enLogFuncMode PhantomLoggingMode { get; set; }
        /// <summary>Index in PLUtility.MeasureInterval (0 = none).</summary>
        public int MeasurementInterval { get; set; }
        public int PhantomMeasurementInterval { get; set; }
        public LoggingFunctionEnum MeasurementType { get; set; }
        public DataUnitsType MeasurementUnits { get { return m_objUnits; } set { m_objUnits = value; } }
        /// <summary>Julian seconds of a StartStop window.</summary>
        public uint Start { get; set; }
        public uint End { get; set; }
        public Event[] mEvent;

        internal void SetMeasurementType(LoggingFunctionEnum a_enType)
        {
            if (m_objUnits != null && MeasurementType == a_enType)
                return;
            MeasurementType = a_enType;
            m_objUnits = DataUnitsType.GetPrimeLogBaseUnits(a_enType);
        }

        [OnSerializing]
        void OnSerializing(StreamingContext a_objContext)
        {
            m_enUnits = m_objUnits == null ? DataUnitsEnum.NONE : (DataUnitsEnum)m_objUnits;
        }
        [OnDeserialized]
        void OnDeserialized(StreamingContext a_objContext)
        {
            m_objUnits = m_enUnits;
        }
    }

    /// <summary>An event (threshold/alarm) of a logging function. Output is 0-based, -1 = none.</summary>
    [Serializable]
    public class Event
    {
        public Event()
        {
            EventType = enEventType.EventNotSet;
            Output = (int)enDigOut.eDigOutNone;
        }
        public enEventType EventType { get; set; }
        public int Output { get; set; }
        /// <summary>Value register the event watches.</summary>
        public byte cvr;
        public float HighThreshold { get; set; }
        public float LowThreshold { get; set; }
        public float DeadBand { get; set; }
        public uint VolumeThreshold { get; set; }
        public byte Alarm { get; set; }
    }

    [Serializable]
    public class DigitalOutput
    {
        public DigitalOutput() { }
        public bool OutputAvailable { get; set; }
        public bool ActiveHigh { get; set; }
        public uint VolumeThreshold { get; set; }
    }
}
