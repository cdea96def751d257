// Stand-in for DalleRex.PrimeLogControl's PLUtility: the logger family's tables (logger types, channel
// names, analogue sensors, pressure ratings, measurement intervals, applications, flow meters,
// outputs) and the look-ups between their indexes, numbers and names. Every XToIndex is the inverse
// of the matching IndexToX.
using System;
using DalleRex.CommonData;
using DalleRex.PrimeLogComms;

namespace DalleRex.PrimeLogControl
{
    public class PLUtility
    {
        static readonly PLUtility s_objInstance = new PLUtility();
        public static PLUtility Instance { get { return s_objInstance; } }

        /// <summary>Number of channel slots of every logger (LoggChannel length).</summary>
        public const int MAX_CHANNELS = 6;

        readonly string[] m_arrChannelName = { "Digital 1", "Digital 2", "Analogue 3", "Digital 4", "Digital 5", "Analogue 6" };
        readonly string[] m_arrLoggFunctionName = { "Primary", "Reading", "Derived", "Total" };
        readonly string[] m_arrDigitalOutput = { "Output 1", "Output 2", "Output 3", "Output 4" };
        readonly string[] m_arrDigitalApplication = { "Flow meter", "Rain gauge", "Pump", "Overflow" };
        readonly string[] m_arrAnalogueApplication = {
            "Level below datum", "Level above ground", "Rectangular weir", "Constricted rectangular weir",
            "V-notch weir", "Venturi channel", "Polynomial formula", "Lookup table", "Open channel bypass",
            "Open channel linear", "Open channel triangular", "4-20 mA flow", "Analogue maths",
            "Echo standard", "Echo channel", "Echo 75 percent", "Del-Ray channel" };
        readonly enAnaApp[][] m_arrAppGroups = {
            /* enPressure */ new enAnaApp[] { enAnaApp.LevelBGD, enAnaApp.LevelAGL },
            /* enFlow */ new enAnaApp[] { enAnaApp.LevelBGD, enAnaApp.LevelAGL, enAnaApp.Rect, enAnaApp.ConstRect,
                enAnaApp.VNotch, enAnaApp.Venturi, enAnaApp.Polynomial, enAnaApp.LookUp, enAnaApp.OCBypass,
                enAnaApp.OCLin, enAnaApp.OCTriangular, enAnaApp.Min420, enAnaApp.AnaMath, enAnaApp.EchoStandard,
                enAnaApp.EchoChannel, enAnaApp.Echo75Percent, enAnaApp.DelRayChannel } };
        readonly sAnalogueSensor[] m_arrAnalogueSensor;
        readonly sPressureRating[] m_arrPressureRating;
        readonly sMeasureInterval[] m_arrMeasureInterval;
        readonly sLoggerType[] m_arrLoggerType;
        readonly sFlowMeter[] m_arrFlowMeter;

        PLUtility()
        {
            const sAppGroup.enAppGroup P = sAppGroup.enAppGroup.enPressure, F = sAppGroup.enAppGroup.enFlow;
            const enAnaSensType T = enAnaSensType.SENSTYPE_TRANSDUCER, C = enAnaSensType.SENSTYPE_CURRENT, V = enAnaSensType.SENSTYPE_VOLTAGE;
            m_arrAnalogueSensor = new sAnalogueSensor[] {
                Sensor("Pressure 0-10 m", 1, T, P, 10), Sensor("Pressure 0-20 m", 2, T, P, 20),
                Sensor("Pressure 0-35 m", 6, T, P, 35), Sensor("Pressure 0-70 m", 8, T, P, 70),
                Sensor("Pressure 0-100 m", 9, T, P, 100), Sensor("Level 0-1 m", 10, T, F, 1),
                Sensor("Level 0-2 m", 11, T, F, 2), Sensor("Level 0-5 m", 13, T, F, 5),
                Sensor("Level 0-10 m", 14, T, F, 10), Sensor("Current 4-20 mA", 15, C, F, 20),
                Sensor("Current 0-10 mA", 16, C, F, 10), Sensor("Voltage 0-2 V", 3, V, F, 2),
                Sensor("Voltage 0-5 V", 4, V, F, 5), Sensor("Voltage 0-10 V", 5, V, F, 10),
                Sensor("Ultrasonic level 0-3 m", 17, C, F, 3), Sensor("Ultrasonic level 0-6 m", 18, C, F, 6),
                Sensor("Ultrasonic level 0-10 m", 20, C, F, 10), Sensor("Velocity sensor", 21, V, F, 5),
                Sensor("Echo flow sensor", 23, C, F, 5), Sensor("Radar level 0-15 m", 24, C, F, 15),
                Sensor("Radar level 0-30 m", 26, C, F, 30), Sensor("Temperature", 27, V, F, 70),
                Sensor("Conductivity", 28, V, F, 10), Sensor("pH", 29, V, F, 14),
                Sensor("PrimeCense Chlorine 1pt", 30, V, F, 5), Sensor("PrimeCense Chlorine 2pt", 31, V, F, 5) };
            m_arrPressureRating = new sPressureRating[] {
                Rating("10 m", 1), Rating("20 m", 2), Rating("35 m", 6), Rating("70 m", 8), Rating("100 m", 9) };
            m_arrMeasureInterval = new sMeasureInterval[] {
                Interval("None", 0), Interval("1 sec", 1), Interval("2 sec", 2), Interval("5 sec", 5),
                Interval("10 sec", 10), Interval("15 sec", 15), Interval("30 sec", 30), Interval("1 min", 60),
                Interval("2 min", 120), Interval("5 min", 300), Interval("10 min", 600), Interval("15 min", 900),
                Interval("30 min", 1800), Interval("1 hour", 3600), Interval("2 hours", 7200),
                Interval("6 hours", 21600), Interval("12 hours", 43200), Interval("24 hours", 86400) };
            // channel mask: bit i = LoggChannel[i] available (0x04 analogue 1 only, 0x03 pulse pair,
            // 0x07 pulse pair + analogue 1, 0x3F all six); OutputConfig: bit i = output i.
            m_arrLoggerType = new sLoggerType[] {
                Type("PrimeLog", 0x04, true, 0x03),
                Type("PrimeLog 2 P+A 0 Pulse Modem", 0x04, true, 0x03),
                Type("PrimeLog 2 P+A 1 Pulse", 0x03, false, 0x03),
                Type("PrimeLog 2 P+A 1 Pulse Modem", 0x03, false, 0x03),
                Type("PrimeLog 2 P+A 1 Portable", 0x07, false, 0x03),
                Type("PrimeLog 2 P+A 2 Pulse", 0x07, false, 0x03),
                Type("PrimeLog 2 P+A 2 Pulse Modem", 0x07, false, 0x03),
                Type("PrimeLog 2 P+A 2 Portable", 0x07, false, 0x03),
                Type("PrimeLog 2 P+A 3 Modem", 0x3F, true, 0x0F),
                Type("PrimeLog 2 P+A 3 Pulse", 0x3F, false, 0x0F),
                Type("PrimeLog 2 P+A Modified Serial", 0x04, true, 0x00),
                Type("PrimeLog 2 P+A 3 Portable", 0x3F, true, 0x0F) };
            // meter type 1: single pulse output (the paired channel stays free); 2: pulse + direction.
            m_arrFlowMeter = new sFlowMeter[] {
                Meter("Generic pulse meter", 1, 1, 0, 0x01, 1), Meter("Pulse and direction meter", 2, 1, 0, 0x03, 2),
                Meter("Electromagnetic meter", 7, 10, 0, 0x01, 1), Meter("Reed switch meter", 8, 1, 0, 0x01, 1),
                Meter("Turbine meter", 12, 5, 0, 0x01, 1), Meter("Woltmann meter", 14, 10, 0, 0x01, 1),
                Meter("Ultrasonic meter", 19, 1, 0, 0x03, 2), Meter("Insertion meter", 22, 2, 0, 0x01, 1),
                Meter("Vortex meter", 25, 1, 0, 0x03, 2) };
        }

        static sAnalogueSensor Sensor(string a_strText, int a_intNumber, enAnaSensType a_enType, sAppGroup.enAppGroup a_enGroup, float a_fltRange)
        {
            sAnalogueSensor s; s.SensorDescription = a_strText; s.SensorNumber = a_intNumber; s.SensorType = a_enType; s.AppGroup = a_enGroup; s.Range = a_fltRange; return s;
        }
        static sPressureRating Rating(string a_strText, int a_intSensorNumber)
        {
            sPressureRating s; s.RatingDescription = a_strText; s.SensorNumber = a_intSensorNumber; return s;
        }
        static sMeasureInterval Interval(string a_strText, long a_lngSeconds)
        {
            sMeasureInterval s; s.Text = a_strText; s.Seconds = a_lngSeconds; return s;
        }
        static sLoggerType Type(string a_strName, byte a_bytChannels, bool a_blnInternal, byte a_bytOutputs)
        {
            sLoggerType s; s.Name = a_strName; s.ChannelConfig = a_bytChannels; s.InternalSensor = a_blnInternal; s.OutputConfig = a_bytOutputs; return s;
        }
        static sFlowMeter Meter(string a_strName, int a_intNumber, ushort a_usM, ushort a_usC, byte a_bytConfig, int a_intType)
        {
            sFlowMeter s; s.Name = a_strName; s.SensorNumber = a_intNumber; s.m = a_usM; s.c = a_usC; s.MeterConfig = a_bytConfig; s.MeterType = a_intType; return s;
        }

        public string[] ChannelName { get { return m_arrChannelName; } }
        public string[] LoggFunctionName { get { return m_arrLoggFunctionName; } }
        public string[] DigitalOutput { get { return m_arrDigitalOutput; } }
        public string[] DigitalApplication { get { return m_arrDigitalApplication; } }
        public sAnalogueSensor[] AnalogueSensor { get { return m_arrAnalogueSensor; } }
        public sPressureRating[] PressureRating { get { return m_arrPressureRating; } }
        public sMeasureInterval[] MeasureInterval { get { return m_arrMeasureInterval; } }
        public sLoggerType[] LoggerType { get { return m_arrLoggerType; } }
        /// <summary>The flow meter list (digital sensor index = position).</summary>
        public sFlowMeter[] FlowMeters { get { return m_arrFlowMeter; } }

        #region logger types and channels
        public string IndexToLoggerString(int a_intIndex) { return m_arrLoggerType[a_intIndex].Name; }
        /// <summary>Inverse of IndexToLoggerString (0 for an unknown name).</summary>
        public int LoggerStringToIndex(string a_strLogger)
        {
            for (int i = 0; i < m_arrLoggerType.Length; i++)
                if (m_arrLoggerType[i].Name == a_strLogger) return i;
            return 0;
        }
        /// <summary>Inverse of ChannelName[] (-1 for an unknown name).</summary>
        public int ChannelNameToIndex(string a_strName) { return Array.IndexOf(m_arrChannelName, a_strName); }
        /// <summary>Value register number of a channel's logging function (1-based, 4 per channel).</summary>
        public int ChannelToCVR(enChanNum a_enChanNum, enLogFuncType a_enLogFuncType)
        {
            return (int)a_enChanNum * Channel.LOGGING_FUNCTIONS + (int)a_enLogFuncType + 1;
        }
        /// <summary>Inverse of DigitalOutput[] (-1 for an unknown name).</summary>
        public int DigitalOutputToIndex(string a_strOutput) { return Array.IndexOf(m_arrDigitalOutput, a_strOutput); }

        internal static enChanType ChannelTypeOfSlot(int a_intSlot)
        {
            return (a_intSlot == (int)enChanNum.PrimePlusAnaOn1 || a_intSlot == (int)enChanNum.PrimePlusAnaOn2) ? enChanType.Analogue : enChanType.Digital;
        }
        #endregion

        #region sensors
        /// <summary>Sensor number of the analogue sensor (a_blnAnalogue) or flow meter at an index.</summary>
        public int IndexToSensorNumber(int a_intIndex, bool a_blnAnalogue)
        {
            if (a_blnAnalogue)
                return a_intIndex >= 0 && a_intIndex < m_arrAnalogueSensor.Length ? m_arrAnalogueSensor[a_intIndex].SensorNumber : 0;
            return a_intIndex >= 0 && a_intIndex < m_arrFlowMeter.Length ? m_arrFlowMeter[a_intIndex].SensorNumber : 0;
        }
        /// <summary>Inverse of IndexToSensorNumber (0 for an unknown number).</summary>
        public int SensorNumberToIndex(int a_intSensorNumber, bool a_blnAnalogue)
        {
            if (a_blnAnalogue)
            {
                for (int i = 0; i < m_arrAnalogueSensor.Length; i++)
                    if (m_arrAnalogueSensor[i].SensorNumber == a_intSensorNumber) return i;
            }
            else
            {
                for (int i = 0; i < m_arrFlowMeter.Length; i++)
                    if (m_arrFlowMeter[i].SensorNumber == a_intSensorNumber) return i;
            }
            return 0;
        }
        /// <summary>enAnaSensType value of an analogue sensor.</summary>
        public int IndexToSensorType(int a_intIndex)
        {
            return a_intIndex >= 0 && a_intIndex < m_arrAnalogueSensor.Length ? (int)m_arrAnalogueSensor[a_intIndex].SensorType : (int)enAnaSensType.SENSTYPE_NONE;
        }
        public string IndexToSensorDeascription(int a_intIndex)
        {
            return a_intIndex >= 0 && a_intIndex < m_arrAnalogueSensor.Length ? m_arrAnalogueSensor[a_intIndex].SensorDescription : "";
        }
        /// <summary>Index of a flow meter name (FlowMeterName) or else of an analogue sensor description; 0 if neither.</summary>
        public int SensorNameToIndex(string a_strName)
        {
            for (int i = 0; i < m_arrFlowMeter.Length; i++)
                if (m_arrFlowMeter[i].Name == a_strName) return i;
            for (int i = 0; i < m_arrAnalogueSensor.Length; i++)
                if (m_arrAnalogueSensor[i].SensorDescription == a_strName) return i;
            return 0;
        }
        public sAppGroup.enAppGroup SensorIndexToAppGroup(int a_intSensorIndex)
        {
            return a_intSensorIndex >= 0 && a_intSensorIndex < m_arrAnalogueSensor.Length ? m_arrAnalogueSensor[a_intSensorIndex].AppGroup : sAppGroup.enAppGroup.enFlow;
        }
        /// <summary>Pressure rating index of a sensor number (0 when the sensor has no rating).</summary>
        public int SensorToPresRating(int a_intSensorNumber)
        {
            for (int i = 0; i < m_arrPressureRating.Length; i++)
                if (m_arrPressureRating[i].SensorNumber == a_intSensorNumber) return i;
            return 0;
        }
        /// <summary>Inverse of SensorToPresRating: the sensor number of a rating.</summary>
        public int PresRatingToSensor(int a_intIndex)
        {
            return a_intIndex >= 0 && a_intIndex < m_arrPressureRating.Length ? m_arrPressureRating[a_intIndex].SensorNumber : m_arrPressureRating[0].SensorNumber;
        }
        internal float SensorRange(int a_intIndex)
        {
            return a_intIndex >= 0 && a_intIndex < m_arrAnalogueSensor.Length ? m_arrAnalogueSensor[a_intIndex].Range : 10;
        }
        #endregion

        #region flow meters
        public sFlowMeter FlowMeterUsingSensorNumber(int a_intSensorNumber)
        {
            foreach (sFlowMeter s in m_arrFlowMeter)
                if (s.SensorNumber == a_intSensorNumber) return s;
            sFlowMeter objNone = new sFlowMeter(); objNone.SensorNumber = a_intSensorNumber; objNone.Name = ""; return objNone;
        }
        /// <summary>1 = single pulse output, 2 = pulse + direction (uses the paired channel); 0 unknown.</summary>
        public int SensorNumberToMeterType(int a_intSensorNumber) { return FlowMeterUsingSensorNumber(a_intSensorNumber).MeterType; }
        public string FlowMeterName(int a_intSensorNumber) { return FlowMeterUsingSensorNumber(a_intSensorNumber).Name; }
        #endregion

        #region applications
        /// <summary>Number of applications of a channel type (digital: DigitalApplication; analogue: all enAnaApp values).</summary>
        public int GetMaxApplicationIndex(int a_intChanType, int a_int2, bool a_bln)
        {
            return a_intChanType == (int)enChanType.Digital ? m_arrDigitalApplication.Length : m_arrAnalogueApplication.Length;
        }
        /// <summary>Name of application a_intIndex (enDigApp value for digital, enAnaApp value for analogue).</summary>
        public string IndexToApplicationName(enChanType a_enChanType, int a_intIndex)
        {
            string[] arrNames = a_enChanType == enChanType.Digital ? m_arrDigitalApplication : m_arrAnalogueApplication;
            return a_intIndex >= 0 && a_intIndex < arrNames.Length ? arrNames[a_intIndex] : "";
        }
        public int GetMaxApp(sAppGroup.enAppGroup a_enAppGroup) { return m_arrAppGroups[(int)a_enAppGroup].Length; }
        /// <summary>The application at a position of a group's list.</summary>
        public enAnaApp IndexToApp(sAppGroup.enAppGroup a_enAppGroup, int a_intIndex)
        {
            enAnaApp[] arrApps = m_arrAppGroups[(int)a_enAppGroup];
            return a_intIndex >= 0 && a_intIndex < arrApps.Length ? arrApps[a_intIndex] : arrApps[0];
        }
        /// <summary>Inverse of IndexToApp (0 when the application is not in the group).</summary>
        public int AppToIndex(sAppGroup.enAppGroup a_enAppGroup, enAnaApp a_enApp)
        {
            int i = Array.IndexOf(m_arrAppGroups[(int)a_enAppGroup], a_enApp);
            return i < 0 ? 0 : i;
        }

        /// <summary>What a channel measures with an application (as the Program form shows it).</summary>
        internal static LoggingFunctionEnum MeasTypeOfApplication(enChanType a_enChanType, int a_intApplication)
        {
            if (a_enChanType == enChanType.Digital)
            {
                switch ((CmdHostDigitalInfo.enDigApp)a_intApplication)
                {
                    case CmdHostDigitalInfo.enDigApp.Flow: return LoggingFunctionEnum.Flow;
                    case CmdHostDigitalInfo.enDigApp.Rain: return LoggingFunctionEnum.Rainfall;
                    case CmdHostDigitalInfo.enDigApp.Pump: return LoggingFunctionEnum.Flow;
                    case CmdHostDigitalInfo.enDigApp.Overflow: return LoggingFunctionEnum.TotalFlow;
                    default: return LoggingFunctionEnum.Nil;
                }
            }
            switch ((enAnaApp)a_intApplication)
            {
                case enAnaApp.LevelBGD: return LoggingFunctionEnum.Level;
                case enAnaApp.LevelAGL: return LoggingFunctionEnum.Height;
                case enAnaApp.Rect: case enAnaApp.ConstRect: case enAnaApp.VNotch: case enAnaApp.Venturi:
                case enAnaApp.Polynomial: case enAnaApp.LookUp: return LoggingFunctionEnum.Flow;
                case enAnaApp.OCBypass: return LoggingFunctionEnum.ODzVelocity;
                case enAnaApp.OCLin: return LoggingFunctionEnum.FlowRate;
                case enAnaApp.OCTriangular: return LoggingFunctionEnum.Tilt;
                case enAnaApp.Min420: return LoggingFunctionEnum.Pump;
                case enAnaApp.AnaMath: return LoggingFunctionEnum.TotalFlow;
                case enAnaApp.EchoStandard: return LoggingFunctionEnum.VelocityAverage;
                case enAnaApp.EchoChannel: return LoggingFunctionEnum.VelocitySurface;
                case enAnaApp.Echo75Percent: return LoggingFunctionEnum.VelocityBottom;
                case enAnaApp.DelRayChannel: return LoggingFunctionEnum.ChannelFlow;
                default: return LoggingFunctionEnum.Nil;
            }
        }

        /// <summary>Measurement type of the Total slot: rain totals are heights, others volumes.</summary>
        internal static LoggingFunctionEnum TotalType(enChanType a_enChanType, int a_intApplication)
        {
            return a_enChanType == enChanType.Digital && a_intApplication == (int)CmdHostDigitalInfo.enDigApp.Rain
                ? LoggingFunctionEnum.TotalRainfall : LoggingFunctionEnum.TotalFlow;
        }

        internal static DigitalApplication NewDigitalApplication(CmdHostDigitalInfo.enDigApp a_enApp)
        {
            switch (a_enApp)
            {
                case CmdHostDigitalInfo.enDigApp.Flow: return new FlowMeter();
                case CmdHostDigitalInfo.enDigApp.Rain: return new RainGauge();
                case CmdHostDigitalInfo.enDigApp.Pump: return new Pump();
                case CmdHostDigitalInfo.enDigApp.Overflow: return new OverflowSensor();
                default: return new DigitalApplication();
            }
        }

        internal static AnalogueApplication NewAnalogueApplication(enAnaApp a_enApp)
        {
            switch (a_enApp)
            {
                case enAnaApp.Rect: return new RectangularWeir();
                case enAnaApp.ConstRect: return new ConstrictedRectangularWeir();
                case enAnaApp.VNotch: return new VNotchWeir();
                case enAnaApp.Venturi: return new VenturiChannel();
                case enAnaApp.Polynomial: return new PolynomialFormula();
                case enAnaApp.LookUp: return new LookupTable();
                default: return new PressureApplication();
            }
        }
        #endregion

        #region logging functions
        /// <summary>Number of LoggFunctionName entries a measurement type offers (flows and rain have a Total).</summary>
        public int GetMaxLoggingFunction(LoggingFunctionEnum a_enMeasType)
        {
            return (a_enMeasType == LoggingFunctionEnum.Flow || a_enMeasType == LoggingFunctionEnum.Rainfall) ? m_arrLoggFunctionName.Length : 1;
        }
        /// <summary>Seconds of a measurement interval index (0 = none).</summary>
        public long IndexToMeasInt(int a_intIndex)
        {
            return a_intIndex > 0 && a_intIndex < m_arrMeasureInterval.Length ? m_arrMeasureInterval[a_intIndex].Seconds : 0;
        }
        /// <summary>Inverse of IndexToMeasInt; a length between two entries gives the longer one, 0 s gives 0.</summary>
        public int MeasIntToIndex(long a_lngSeconds)
        {
            if (a_lngSeconds <= 0) return 0;
            for (int i = 1; i < m_arrMeasureInterval.Length; i++)
                if (m_arrMeasureInterval[i].Seconds >= a_lngSeconds) return i;
            return m_arrMeasureInterval.Length - 1;
        }
        internal static string LoggingModeText(enLogFuncMode a_enMode)
        {
            switch (a_enMode)
            {
                case enLogFuncMode.NoLogging: return "No logging";
                case enLogFuncMode.StartStop: return "Start/stop";
                case enLogFuncMode.StopWhenFull: return "Stop when full";
                case enLogFuncMode.Cyclic: return "Cyclic";
                default: return "Daily";
            }
        }
        #endregion
    }

    public struct sAnalogueSensor
    {
        public string SensorDescription;
        public int SensorNumber;
        public enAnaSensType SensorType;
        public sAppGroup.enAppGroup AppGroup;
        /// <summary>Measuring range in base units.</summary>
        public float Range;
    }

    public struct sPressureRating
    {
        public string RatingDescription;
        public int SensorNumber;
    }

    public struct sMeasureInterval
    {
        public string Text;
        public long Seconds;
    }

    public struct sLoggerType
    {
        /// <summary>Bit i set = digital output i present.</summary>
        public byte OutputConfig;
        public string Name;
        /// <summary>Bit i set = LoggChannel[i] available.</summary>
        public byte ChannelConfig;
        /// <summary>Analogue 1 has a built-in pressure sensor.</summary>
        public bool InternalSensor;
    }

    public struct sAppGroup
    {
        public enum enAppGroup { enPressure = 0, enFlow = 1 }
    }

    public struct sFlowMeter
    {
        public ushort m;
        public ushort c;
        public byte MeterConfig;
        public int SensorNumber;
        public string Name;
        /// <summary>1 single pulse output, 2 pulse + direction.</summary>
        public int MeterType;
    }
}
