// SKELETON: stand-in declarations for DalleRex.PrimeLogControl (to be filled in)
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
using DalleRex.PlugIn;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.PrimeLogControl
{
    public partial class Logger
    {
            public Logger() { }
            public Logger(SerialPortSettings a_objSerialPortSettings) { }
            public Logger(ModemPortSettings a_objModemPortSettings) { }
            public Logger(enCommsSettings a_enCommsSettings, SerialPortSettings a_objSerialPortSettings, ModemPortSettings a_objModemPortSettings) { }
            public const float FLOAT_NO_VALUE = -99999f;
            public event IdleEventHandler Idle;
            public event ConnectEventHandler Connected;
            public event DiallingEventHandler Dialling;
            public event DisconnectEventHandler Disconnected;
            public event SendReceiveEventHandler SendReceive;
            public event ProgressBarUpdateEventHandler ProgressBarUpdate;
            public event LoggingFunctionReadHandler DataRead;
            public uint SerialNumber { get; set; }
            public string SiteName { get; set; }
            public string ThisPhoneNumber { get; set; }
            public string[] PhoneNumbersToDial { get; set; }
            public string Notes { get; set; }
            public string TestName { get; set; }
            public string Node { get; set; }
            public string DMA { get; set; }
            public string GridRefEast { get; set; }
            public string GridRefNorth { get; set; }
            public bool NewConfig { get; set; }
            public int Channels { get; set; }
            public enLoggerType LoggerType { get; set; }
            public void SetLoggerType(enLoggerType a_enLoggerType) { throw new NotImplementedException(); }
            public enModemType ModemType { get; set; }
            public enSync Synchronise { get; set; }
            public enDialType DialType { get; set; }
            public bool ConfigValid { get; set; }
            public bool AbortClicked { get; set; }
            public int MaxPrimeLogChannels { get; set; }
            public int AtoDCount { get; set; }
            public Channel[] LoggChannel { get; set; }
            public DigitalOutput[] DigOutput { get; set; }
            public EventLog EventLog { get; set; }
            public long Start { get; set; }
            public long End { get; set; }
            public long LastRead { get; set; }
            public double ChlorineGain { get; set; }
            public double ChlorineDefaultOffsetV { get; set; }
            public double ChlorineDefaultOffsetMgL { get; set; }
            public double ChlorineSpanV { get; set; }
            public enSync m_enUpdateClock;
            public bool m_bolAutoZero1;
            public bool m_bolAutoZero2;
            public int m_intTimeBandSecs;
            public enComms ReadConfig(bool a_blnDisconnect, bool a_blnAutoDialInProgress) { throw new NotImplementedException(); }
            public enComms ReadBack(bool a_blnEventLogRequired, bool a_blnAutoDialInProgress, bool a_blnUpdateClock) { throw new NotImplementedException(); }
            public enComms ReadCurrentValues() { throw new NotImplementedException(); }
            public enComms Program() { throw new NotImplementedException(); }
            public enComms FactoryReset() { throw new NotImplementedException(); }
            public void Disconnect() { throw new NotImplementedException(); }
            public void Disconnect(bool a_blnFlag) { throw new NotImplementedException(); }
            public bool CheckSerialNumber(uint a_uintSerialNumber) { throw new NotImplementedException(); }
            public void ReadAutoZero(int a_intChannel, ref int a_intAutoZero) { throw new NotImplementedException(); }
            public void AutoCal(int a_intChannel, Logger a_objLogger, bool a_blnFlag) { throw new NotImplementedException(); }
            public void SetEvents(int a_intChannel, bool a_blnFlag) { throw new NotImplementedException(); }
            public ArrayList GetLogData(ReadingsTypeEnum[] a_enReadingsTypes, string a_strAnalogueName) { throw new NotImplementedException(); }
            public void WriteSystemEventToEventLog(SystemEventState a_enState) { throw new NotImplementedException(); }
            public double CalibrateValue(Channel a_objChannel, int a_intCVR, uint a_uintCount) { throw new NotImplementedException(); }
            public long CalcStopWhenFullMemory(int a_intChannel, int a_intLoggingFunction, bool a_blnForceCyclicTime) { throw new NotImplementedException(); }
        public delegate void IdleEventHandler(object sender);
        public delegate void ConnectEventHandler(object sender, ModemStatusEventArgs e);
        public delegate void DiallingEventHandler(object sender, ModemStatusEventArgs e);
        public delegate void DisconnectEventHandler(object sender);
        public delegate void SendReceiveEventHandler(object sender, ModemStatusEventArgs e);
        public delegate void ProgressBarUpdateEventHandler(object sender, ProgressBarUpdateEventArgs e);
        public delegate void LoggingFunctionReadHandler(object sender, LoggingFunction e);
    }

    public partial class Channel
    {
            public Channel(enChanType a_enChanType, enChanNum a_enChanNum) { }
            public enChanType ChannelType { get; set; }
            public bool ChannelAvailable { get; set; }
            public int ChannelNum { get; set; }
            public int SensorType { get; set; }
            public LoggingFunctionEnum MeasType { get; set; }
            public void SetMeasType(LoggingFunctionEnum a_enMeasType) { throw new NotImplementedException(); }
            public void SetApplication(int a_intApplication) { throw new NotImplementedException(); }
            public DigitalSensor DigSensor { get; set; }
            public AnalogueSensor AnaSensor { get; set; }
            public LoggerData[] m_objLoggerData;
            public double CurrentValue { get; set; }
            public double CurrentTotal { get; set; }
            public void GetUserUnits(ref LoggingFunctionEnum a_enMeasType, ref DataUnitsType a_objUnits) { throw new NotImplementedException(); }
            public bool Derived(enLogFuncType a_enLogFuncType) { throw new NotImplementedException(); }
            public int GetLoggingFuncCVR(int a_intLoggingFunction) { throw new NotImplementedException(); }
            public double CalPressureValue(int a_intRaw, bool a_bln1, bool a_bln2) { throw new NotImplementedException(); }
            public double UnCalPressureValue(double a_dblValue, bool a_bln1, bool a_bln2) { throw new NotImplementedException(); }
            public double CalValue(int a_intRaw, bool a_bln1, bool a_bln2, eCVRNumber a_enCVR) { throw new NotImplementedException(); }
            public double UnCalValue(double a_dblValue, bool a_bln1, bool a_bln2, eCVRNumber a_enCVR) { throw new NotImplementedException(); }
    }

    public partial class LoggerData
    {
            public LoggerData(enLogFuncType a_enLogFuncType, enChanNum a_enChanNum, int a_intApplication) { }
            public enLogFuncType LoggingFunctionType { get; set; }
            public enChanNum ChannelNumber { get; set; }
            public enLogFuncMode LoggingMode { get; set; }
            public string LoggingModeDescription { get; set; }
            public enLogFuncMode PhantomLoggingMode { get; set; }
            public int MeasurementInterval { get; set; }
            public int PhantomMeasurementInterval { get; set; }
            public LoggingFunctionEnum MeasurementType { get; set; }
            public DataUnitsType MeasurementUnits { get; set; }
            public uint Start { get; set; }
            public uint End { get; set; }
            public Event[] mEvent;
    }

    public partial class Event
    {
            public Event() { }
            public enEventType EventType { get; set; }
            public int Output { get; set; }
            public byte cvr;
            public float HighThreshold { get; set; }
            public float LowThreshold { get; set; }
            public float DeadBand { get; set; }
            public uint VolumeThreshold { get; set; }
            public byte Alarm { get; set; }
    }

    public partial class DigitalOutput
    {
            public DigitalOutput() { }
            public bool OutputAvailable { get; set; }
            public bool ActiveHigh { get; set; }
            public uint VolumeThreshold { get; set; }
    }

    public partial class DigitalApplication
    {
            public DigitalApplication() { }
            public ushort m_usM1;
            public ushort m_usC1;
            public bool Derived(enLogFuncType a_enLogFuncType) { throw new NotImplementedException(); }
    }

    public partial class FlowMeter : DigitalApplication
    {
            public FlowMeter() { }
            public FlowMeter(int a_intSensorIndex, float a_fltFCal) { }
            public int SensorNumber { get; set; }
            public float FCAL { get; set; }
            public uint SamplePeriod { get; set; }
            public double FlowTotalIndex { get; set; }
            public bool LowFlows { get; set; }
    }

    public partial class RainGauge : DigitalApplication
    {
            public RainGauge() { }
            public RainGauge(float a_fltHeightPerTip) { }
            public float HeightPerTip { get; set; }
    }

    public partial class Pump : DigitalApplication
    {
            public Pump() { }
            public Pump(float a_fltFlowRate, DataUnitsEnum a_enFlowRateUnits, bool a_blnActiveHigh) { }
            public float FlowRate { get; set; }
            public DataUnitsEnum FlowRateUnits { get; set; }
            public bool ActiveHigh { get; set; }
            public string ActiveHighText { get; set; }
    }

    public partial class OverflowSensor : DigitalApplication
    {
            public OverflowSensor() { }
            public OverflowSensor(bool a_blnActiveHigh) { }
            public bool ActiveHigh { get; set; }
    }

    public partial class AnalogueApplication
    {
            public bool Derived(enLogFuncType a_enLogFuncType) { throw new NotImplementedException(); }
    }

    public partial class PressureApplication : AnalogueApplication
    {
            public PressureApplication() { }
    }

    public partial class RectangularWeir : AnalogueApplication
    {
            public RectangularWeir() { }
            public RectangularWeir(float a_fltWidth, float a_fltCrestHeight, float a_fltMaxHead, float a_fltMinHead) { }
            public float Width { get; set; }
            public float CrestHeight { get; set; }
            public float MaxHead { get; set; }
            public float MinHead { get; set; }
    }

    public partial class ConstrictedRectangularWeir : AnalogueApplication
    {
            public ConstrictedRectangularWeir() { }
            public ConstrictedRectangularWeir(float a_fltChannelWidth, float a_fltNotchWidth, float a_fltCrestHeight, float a_fltMaxHead, float a_fltMinHead) { }
            public float ChannelWidth { get; set; }
            public float NotchWidth { get; set; }
            public float CrestHeight { get; set; }
            public float MaxHead { get; set; }
            public float MinHead { get; set; }
    }

    public partial class VNotchWeir : AnalogueApplication
    {
            public VNotchWeir() { }
            public VNotchWeir(float a_fltChannelWidth, float a_fltNotchAngle, float a_fltCrestHeight, float a_fltMaxHead, float a_fltMinHead) { }
            public float ChannelWidth { get; set; }
            public float NotchAngle { get; set; }
            public float CrestHeight { get; set; }
            public float MaxHead { get; set; }
            public float MinHead { get; set; }
    }

    public partial class VenturiChannel : AnalogueApplication
    {
            public VenturiChannel() { }
            public VenturiChannel(float a_flt1, float a_flt2, float a_flt3, float a_fltMaxHead, float a_fltMinHead) { }
            public float ChannelWidth { get; set; }
            public float CoeffInVel { get; set; }
            public float CoeffWallFric { get; set; }
            public float MaxHead { get; set; }
            public float MinHead { get; set; }
    }

    public partial class LookupTable : AnalogueApplication
    {
            public LookupTable() { }
            public int Entries { get; set; }
            public DataUnitsType HeightUnits { get; set; }
            public DataUnitsType FlowUnits { get; set; }
            public float[] Height { get; set; }
            public float[] Flow { get; set; }
    }

    public partial class PolynomialFormula : AnalogueApplication
    {
            public PolynomialFormula() { }
            public PolynomialFormula(float a_fltA, float a_fltB, float a_fltC, float a_fltD, float a_fltN, float a_fltMaxHead, float a_fltMinHead) { }
            public float A { get; set; }
            public float B { get; set; }
            public float C { get; set; }
            public float D { get; set; }
            public float N { get; set; }
            public float MaxHead { get; set; }
            public float MinHead { get; set; }
    }

    public partial class EventLog
    {
            public ArrayList EventLogEntries { get; set; }
    }

    public partial class EventLogEntry
    {
            public int EventState { get; set; }
            public DalleRex.CommonData.EventType EventType { get; set; }
            public int m_intChannel;
            public double m_dblValue;
            public byte m_bytCVR;
            public DateTime m_dtDateTime;
    }

    public partial class ProgressBarUpdateEventArgs : EventArgs
    {
            public enProgressType ProgressType { get; set; }
            public string ProgressValue { get; set; }
    }

    public partial class PLUtility
    {
            public static PLUtility Instance { get; set; }
            public sAppGroup.enAppGroup SensorIndexToAppGroup(int a_intSensorIndex) { throw new NotImplementedException(); }
            public string[] ChannelName { get; set; }
            public string[] LoggFunctionName { get; set; }
            public string[] DigitalOutput { get; set; }
            public string[] DigitalApplication { get; set; }
            public sAnalogueSensor[] AnalogueSensor { get; set; }
            public sPressureRating[] PressureRating { get; set; }
            public sMeasureInterval[] MeasureInterval { get; set; }
            public sLoggerType[] LoggerType { get; set; }
            public string IndexToLoggerString(int a_intIndex) { throw new NotImplementedException(); }
            public int LoggerStringToIndex(string a_strLogger) { throw new NotImplementedException(); }
            public int SensorNameToIndex(string a_strName) { throw new NotImplementedException(); }
            public string IndexToSensorDeascription(int a_intIndex) { throw new NotImplementedException(); }
            public int IndexToSensorNumber(int a_intIndex, bool a_blnAnalogue) { throw new NotImplementedException(); }
            public int SensorNumberToIndex(int a_intSensorNumber, bool a_blnAnalogue) { throw new NotImplementedException(); }
            public int IndexToSensorType(int a_intIndex) { throw new NotImplementedException(); }
            public int SensorToPresRating(int a_intSensorNumber) { throw new NotImplementedException(); }
            public int PresRatingToSensor(int a_intIndex) { throw new NotImplementedException(); }
            public int ChannelNameToIndex(string a_strName) { throw new NotImplementedException(); }
            public int GetMaxApplicationIndex(int a_intChanType, int a_int2, bool a_bln) { throw new NotImplementedException(); }
            public string IndexToApplicationName(enChanType a_enChanType, int a_intIndex) { throw new NotImplementedException(); }
            public int GetMaxApp(sAppGroup.enAppGroup a_enAppGroup) { throw new NotImplementedException(); }
            public enAnaApp IndexToApp(sAppGroup.enAppGroup a_enAppGroup, int a_intIndex) { throw new NotImplementedException(); }
            public int AppToIndex(sAppGroup.enAppGroup a_enAppGroup, enAnaApp a_enApp) { throw new NotImplementedException(); }
            public sFlowMeter FlowMeterUsingSensorNumber(int a_intSensorNumber) { throw new NotImplementedException(); }
            public int SensorNumberToMeterType(int a_intSensorNumber) { throw new NotImplementedException(); }
            public string FlowMeterName(int a_intSensorNumber) { throw new NotImplementedException(); }
            public int GetMaxLoggingFunction(LoggingFunctionEnum a_enMeasType) { throw new NotImplementedException(); }
            public long IndexToMeasInt(int a_intIndex) { throw new NotImplementedException(); }
            public int MeasIntToIndex(long a_lngSeconds) { throw new NotImplementedException(); }
            public int DigitalOutputToIndex(string a_strOutput) { throw new NotImplementedException(); }
            public int ChannelToCVR(enChanNum a_enChanNum, enLogFuncType a_enLogFuncType) { throw new NotImplementedException(); }
    }

    public partial struct sAnalogueSensor
    {
            public string SensorDescription;
    }

    public partial struct sPressureRating
    {
            public string RatingDescription;
    }

    public partial struct sMeasureInterval
    {
            public string Text;
    }

    public partial struct sLoggerType
    {
            public byte OutputConfig;
    }

    public partial struct sAppGroup
    {
        public enum enAppGroup
        {
            enPressure,
            enFlow,
        }
    }

    public partial struct sFlowMeter
    {
            public ushort m;
            public ushort c;
            public byte MeterConfig;
            public int SensorNumber;
    }

    public enum enComms
    {
        NoError,
        CommsOK,
        CommSuccess,
        NoData,
        Disconnected,
        enNoError,
        enNoResponse,
        enSecurityCheckFailed,
    }

    public enum enDialType
    {
        Auto,
        AutoDial,
        enDown,
    }

    public enum enSync
    {
        SyncNever,
        SyncAlways,
        SyncTime,
        enOff,
    }

    public enum enModemType
    {
        Standard,
        Custom,
    }

    public enum enProgressType
    {
        Message,
        NoOfItems,
        MaxItems,
        Increment,
        enMessage,
        enSetProgress,
        enSetMax,
        enIncProgress,
        noofItems,
        Max,
        Value,
    }

    public enum enLoggerType
    {
        LoggerZero,
        Prime2_PnA_0_PlsOnModem,
        Prime2_PnA_1_PlsOn,
        Prime2_PnA_1_PlsOnModem,
        Prime2_PnA_1_Portable,
        Prime2_PnA_2_PlsOn,
        Prime2_PnA_2_PlsOnModem,
        Prime2_PnA_2_Portable,
        Prime2_PnA_3_Modem,
        Prime2_PnA_3_PlsOn,
        Prime2_PnA_ModifiedSerial,
        D110P,
        D112PE,
        D115P,
        D116D,
        D120D,
        D120AL,
        D120AM,
        D120AH,
        D120AU,
        D130F,
        D130W,
        D130U,
        Poro,
        Squirrel,
        Turtle,
        BremsstrahlungLi1meter,
        LT16,
        SealLogger,
        V120PAR,
        RTO15X,
        RTO16X,
        DualT,
    }

    public enum enChanType
    {
        Digital,
        Analogue,
        UNAVAILABLE_CHANNEL,
    }

    public enum enChanNum
    {
        PrimePlusDig1,
        PrimeDigO1,
        PrimePlusAnaOn1,
        PrimePlusDig3,
        PrimeDigO2,
        PrimePlusAnaOn2,
        Analogue1,
        Analogue2,
        CHAN_1,
    }

    public enum enLogFuncType
    {
        Primary,
        Derived2,
        Flow,
        Total,
        FlowRate,
        Raw,
        enAverage,
        enEventLogger,
        enWaveLogger,
        LloggingMode,
        LOGFUNC_UNUSED,
        LOGFUNC_FLOW,
        LOGFUNC_TOTALISER,
        LOGFUNC_PULSEFLOW,
        LOGFUNC_READING,
        LOGFUNC_BINARY,
    }

    public enum enLogFuncMode
    {
        NoLogging,
        StartStop,
        StopWhenFull,
        Cyclic,
        None,
        disabled,
        enDaily,
        Ldated,
        Schedule,
    }

    public enum enEventType
    {
        EventNotSet,
        EventGreaterThan,
        EventLessThan,
        EventOut,
        EventIn,
        EventTimeActiveGreaterThan,
        EventPumps1AndAlarm,
        EventPumps2AndAlarm,
        EventPumps3AndAlarm,
        EVENT_DISABLED,
    }

    public enum enEventNum
    {
        EventZero,
        EVENT_PRIMARY,
        EventThree,
        MAX_EVENTS,
    }

    public enum enDigOut
    {
        eDigOutNone = -1,
        eDigOut0 = 0,
        eDigOut1 = 1,
        eDigOut2 = 2,
        eDigOut3 = 3,
        eDigOut4 = 4,
    }

    public enum eCVRNumber
    {
        CVR1,
        CVR3,
    }

    public enum enAnaSensType
    {
        Level,
        mA_4_20,
        Voltage,
        Pressure,
        Current,
        Transducer,
        daPressure,
    }

    public enum enAnaApp
    {
        NONE,
        LEVELL_GAIN,
        LevelBGD,
        LevelAGL,
        Rect,
        ConstRect,
        VNotch,
        Venturi,
        Polynomial,
        LookUp,
        OCBypass,
        OCLin,
        OCTriangular,
        Min420,
        AnaMath,
        EchoStandard,
        EchoChannel,
        Echo75Percent,
        DelRayChannel,
        RectangularWeir,
        BasicRectangularWeir,
        ConstrictedRectangularWeir,
        ConstrictedRectWeir,
        VNotchWeir,
        VenturiChannel,
        PolynomialFormula,
        enDepth,
        enFlow,
    }

}
