// SKELETON: stand-in declarations for DalleRex.CommonData (to be filled in)
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.CommonData
{
    public partial class BasePWObject
    {
            public string Name { get; set; }
            public string PhoneNumber { get; set; }
    }

    public partial class PWObject : BasePWObject
    {
            public string LoggerFamily { get; set; }
            public ObjectType DataObjectType { get; set; }
            public object GetAssociatedSite() { throw new NotImplementedException(); }
            public PWObject(string a_strName, string a_strPhoneNumber, string a_strLoggerFamily, ObjectType a_enType) { }
    }

    public enum ObjectType
    {
        Unknown,
        CLSite,
        Site,
        SiteObject,
        ControllerObject,
        LinkObject,
        SchedulerObject,
        PIJobObject,
        DatabaseObject,
        TransferObject,
        UserObject,
    }

    public partial class LoggerConfig
    {
            public LoggerConfig() { }
            public string SerialNumber { get; set; }
            public string SiteName { get; set; }
            public string LoggerDescription { get; set; }
            public string PhoneNumber { get; set; }
            public string Notes { get; set; }
            public string LoggerFamily { get; set; }
            public ArrayList Channels { get; set; }
            public double ConfigVersion { get; set; }
            public XmlDocument XMLDocument { get; set; }
            public virtual Type GetChannelConfigType() { throw new NotImplementedException(); }
            protected virtual void SaveXMLLoggerConfigSection(XmlElement objLoggerConfigElement) { throw new NotImplementedException(); }
            protected virtual void SaveXMLLoggerConfigFinished(XmlElement objLoggerConfigElement) { throw new NotImplementedException(); }
            protected virtual void LoadXMLLoggerConfigSection(XmlElement objLoggerConfigNode) { throw new NotImplementedException(); }
            public void LoadXMLData(XmlDocument a_objDoc) { throw new NotImplementedException(); }
            public XmlDocument CreateXmlDoc() { throw new NotImplementedException(); }
            public static bool SaveRemote() { throw new NotImplementedException(); }
            public static string GetXMLAttributeString(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static bool GetXMLAttributeBoolean(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static int GetXMLAttributeInt(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static uint GetXMLAttributeUInt(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static ushort GetXMLAttributeUShort(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static byte GetXMLAttributeByte(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static float GetXMLAttributeFloat(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static float GetXMLAttributeSingle(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
            public static double GetXMLAttributeDouble(XmlNode a_objNode, string a_strName, string a_strDefault) { throw new NotImplementedException(); }
    }

    public partial class ChannelConfig
    {
            public ChannelConfig() { }
            public ChannelConfig(LoggerConfig a_objLoggerConfig) { }
            public string ID { get; set; }
            public string Description { get; set; }
            public string SensorName { get; set; }
            public LoggingFunctionEnum LoggingFunction { get; set; }
            public ArrayList LoggingFunctions { get; set; }
            public LoggerConfig LoggerConfig { get; set; }
            public XmlDocument XMLDocument { get; set; }
            public virtual Type GetLoggingFunctionConfigType() { throw new NotImplementedException(); }
            protected virtual bool SaveChannelXML(XmlElement objLoggerConfigElement) { throw new NotImplementedException(); }
            protected virtual bool LoadChannelXML(XmlElement objLoggerConfigNode) { throw new NotImplementedException(); }
            public virtual bool GetCustomChannelInfo(string strMessage, ref ArrayList arData) { throw new NotImplementedException(); }
            public static int idToIndex(string a_strID) { throw new NotImplementedException(); }
            public static string IndexToID(int a_intIndex) { throw new NotImplementedException(); }
            public static int OldStyleIDToIndex(string a_strID) { throw new NotImplementedException(); }
    }

    public partial class LoggingFunctionConfig
    {
            public LoggingFunctionConfig(ChannelConfig a_objChannelConfig) { }
            public bool AllowZeroInterval { get; set; }
            public ReadingsTypeEnum ReadingsType { get; set; }
            public ChannelConfig ChannelConfig { get; set; }
            public TimeSpan DataInterval { get; set; }
            public ArrayList Events { get; set; }
            public XmlDocument XMLDocument { get; set; }
            public DataUnitsType DataUnits { get; set; }
            public virtual Type GetEventConfigType() { throw new NotImplementedException(); }
            protected virtual bool SaveLoggingFunctionXML(XmlElement objLoggingFunctionConfigElement) { throw new NotImplementedException(); }
            protected virtual bool LoadLoggingFunctionXML(XmlElement objLoggingFunctionConfigNode) { throw new NotImplementedException(); }
            public virtual bool GetCustomLoggingFunctionInfo(string strMessage, ref ArrayList arData) { throw new NotImplementedException(); }
    }

    public partial class EventConfig
    {
            public EventConfig(LoggingFunctionConfig a_objLoggingFunctionConfig) { }
            public EventSetupType EventType { get; set; }
            public double HighThreshold { get; set; }
            public double LowThreshold { get; set; }
            public double Deadband { get; set; }
            public double Threshold { get; set; }
            public bool Alarm { get; set; }
            protected virtual bool SaveEventXML(XmlElement objEventConfigElement) { throw new NotImplementedException(); }
            protected virtual bool LoadEventXML(XmlElement objEventConfigElement) { throw new NotImplementedException(); }
            public virtual bool GetCustomEventInfo(string strMessage, ref ArrayList arData) { throw new NotImplementedException(); }
    }

    public enum EventSetupType
    {
    }

    public partial class DataUnitsType
    {
            public DataUnitsType() { }
            public string ShortDescription { get; set; }
            public string Description { get; set; }
            public DataUnitsEnum DataUnitsEnum { get; set; }
            public int GetPrimeLogdataUnitIndex(LoggingFunctionEnum a_enMeasType) { throw new NotImplementedException(); }
            public static double ConvertUnits(double a_dblValue, DataUnitsType a_objFrom, DataUnitsType a_objTo) { throw new NotImplementedException(); }
            public static DataUnitsEnum GetPrimeLogBaseUnits(LoggingFunctionEnum a_enMeasType) { throw new NotImplementedException(); }
            public static DataUnitsType[] GetConvertableUnits(LoggingFunctionEnum a_enMeasType, DataUnitsEnum a_enBaseUnits) { throw new NotImplementedException(); }
            public static string[] GetConvertableUnitsDescriptionList(LoggingFunctionEnum a_enMeasType, bool a_blnFlag) { throw new NotImplementedException(); }
            public static DataUnitsType FindPrimeLogDataUnit(LoggingFunctionEnum a_enMeasType, int a_intIndex) { throw new NotImplementedException(); }
            public static DataUnitsEnum Parse(string a_strUnits) { throw new NotImplementedException(); }
            public static implicit operator DataUnitsType(DataUnitsEnum a_enUnits) { throw new NotImplementedException(); }
            public static explicit operator DataUnitsEnum(DataUnitsType a_objUnits) { throw new NotImplementedException(); }
    }

    public enum DataUnitsEnum
    {
        NONE,
        enMillimeter,
        enLitre,
        ldm3ps,
        metres,
        cubicMetresPerHour,
        litresPerSecond,
    }

    public enum LoggingFunctionEnum
    {
        UndefinedLogFunction,
        Nil,
        Level,
        Height,
        Flow,
        FlowRate,
        TotalFlow,
        Rainfall,
        TotalRainfall,
        ODzVelocity,
        Tilt,
        Pump,
        VelocityAverage,
        VelocitySurface,
        VelocityBottom,
        ChannelFlow,
    }

    public enum LoggingFunctionType
    {
    }

    public enum ReadingsTypeEnum
    {
        enLevel,
        enFlow,
        enRuntime,
        enStatistic,
        Flow,
        Totalizer,
        Level,
        SensorReadings,
        Totaliser,
        PulseFlow,
        Reading,
        Status,
        Binary,
    }

    public partial class LoggingFunction
    {
            // Shared contract: one block of logged readings of one channel's logging function.
            public LoggingFunction() { }
            public string SiteName { get; set; }
            public string ChannelName { get; set; }
            public ReadingsTypeEnum ReadingsType { get; set; }
            public DataUnitsType Units { get; set; }
            public TimeSpan Interval { get; set; }
            public ArrayList TimeStamps { get; set; }   // DateTime
            public ArrayList Values { get; set; }       // double
    }

    public partial class EventData
    {
            public EventData() { }
            public string SiteName { get; set; }
            public void SetEventDataBlock(EventDataBlock a_objBlock) { throw new NotImplementedException(); }
    }

    public partial class EventDataBlock
    {
            public EventDataBlock(EventDataBlockTypes a_enType) { }
            public Hashtable ExtraParameters { get; set; }
            public ArrayList EventDataEntries { get; set; }
            public void AddEvent(EventEntry a_objEntry) { throw new NotImplementedException(); }
    }

    public enum EventDataBlockTypes
    {
        Generic,
        Pump,
        Overflow,
        RainGauge,
    }

    public enum EventType
    {
        DataLoggingEvent,
        ThresholdEvent,
        ChangeOfStateEvent,
        SystemEvent,
    }

    public partial class EventEntry
    {
            public DateTime EventTime { get; set; }
            public EventType EventType { get; set; }
    }

    public partial class DataLoggingEventEntry : EventEntry
    {
            public DataLoggingEventState EventState { get; set; }
    }

    public enum DataLoggingEventState
    {
    }

    public partial class ThresholdEventEntry : EventEntry
    {
            public string Channel { get; set; }
            public double Value { get; set; }
            public ThresholdEventState EventState { get; set; }
            public double ThresholdValue { get; set; }
            public bool Alarmed { get; set; }
    }

    public enum ThresholdEventState
    {
        ThresholdLowEvent,
        ThresholdHighEvent,
    }

    public partial class ChangeOfStateEventEntry : EventEntry
    {
            public string Channel { get; set; }
            public ChangeOfStateEventState EventState { get; set; }
            public EventDataBlockTypes DataBlockType { get; set; }
    }

    public enum ChangeOfStateEventState
    {
    }

    public partial class SystemEventEntry : EventEntry
    {
            public SystemEventState EventState { get; set; }
            public int OutputIndex { get; set; }
    }

    public enum SystemEventState
    {
        ConfigChanged,
        SystemOutput1Change,
        SystemOutput2Change,
    }

    public partial class JulianConversion
    {
            public JulianConversion() { }
            public long DateTimeToJulSecs(DateTime a_dtValue) { throw new NotImplementedException(); }
            public DateTime JulianToDateTime(long a_lngJulSecs) { throw new NotImplementedException(); }
            public uint GetCurrentJulianTime() { throw new NotImplementedException(); }
    }

}
