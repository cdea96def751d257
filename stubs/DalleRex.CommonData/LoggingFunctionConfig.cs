// Stand-in for DalleRex.CommonData's LoggingFunctionConfig: the base of one logging function's setup
// (kind of readings, interval, units and its events) and of its XML element, which holds one
// EventConfig element per event (see LoggerConfig.cs for the document layout).
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace DalleRex.CommonData
{
    public class LoggingFunctionConfig
    {
        private XmlDocument m_objXMLDocument;

        public LoggingFunctionConfig(ChannelConfig a_objChannelConfig)
        {
            ChannelConfig = a_objChannelConfig;
            ReadingsType = ReadingsTypeEnum.Flow;
            DataInterval = TimeSpan.Zero;
            DataUnits = new DataUnitsType();
            Events = new ArrayList();
        }

        /// <summary>Whether a zero DataInterval may be saved (else saving it fails).</summary>
        public bool AllowZeroInterval { get; set; }
        public ReadingsTypeEnum ReadingsType { get; set; }
        /// <summary>The channel this logging function belongs to.</summary>
        public ChannelConfig ChannelConfig { get; set; }
        /// <summary>Time between logged readings.</summary>
        public TimeSpan DataInterval { get; set; }
        /// <summary>The logging function's events (EventConfig or the family's subclass).</summary>
        public ArrayList Events { get; set; }
        public DataUnitsType DataUnits { get; set; }

        /// <summary>The document being written or read (the owning setup's, unless set).</summary>
        public XmlDocument XMLDocument
        {
            get
            {
                if (m_objXMLDocument != null)
                    return m_objXMLDocument;
                return ChannelConfig != null ? ChannelConfig.XMLDocument : null;
            }
            set { m_objXMLDocument = value; }
        }

        /// <summary>The type of the event setups created when loading.</summary>
        public virtual Type GetEventConfigType()
        {
            return typeof(EventConfig);
        }

        /// <summary>
        /// Writes the logging function's attributes on its own element and one EventConfig child per
        /// event in Events (an event whose SaveEventXML fails is left out). Fails (false) for a zero
        /// interval unless AllowZeroInterval.
        /// </summary>
        protected virtual bool SaveLoggingFunctionXML(XmlElement objLoggingFunctionConfigElement)
        {
            if (DataInterval == TimeSpan.Zero && !AllowZeroInterval)
                return false;

            objLoggingFunctionConfigElement.SetAttribute("ReadingsType", ReadingsType.ToString());
            objLoggingFunctionConfigElement.SetAttribute("DataInterval",
                ((long)DataInterval.TotalSeconds).ToString(CultureInfo.InvariantCulture));
            objLoggingFunctionConfigElement.SetAttribute("DataUnits",
                (DataUnits != null ? DataUnits.DataUnitsEnum : DataUnitsEnum.NONE).ToString());

            XmlDocument objDoc = objLoggingFunctionConfigElement.OwnerDocument;
            foreach (EventConfig objEvent in Events)
            {
                XmlElement objEventElement = objDoc.CreateElement(LoggerConfig.EVENT_ELEMENT);
                objLoggingFunctionConfigElement.AppendChild(objEventElement);
                if (!objEvent.SaveXml(objEventElement))
                    objLoggingFunctionConfigElement.RemoveChild(objEventElement);
            }
            return true;
        }

        /// <summary>
        /// Reads the logging function's attributes from its own element and replaces Events with the
        /// events of its EventConfig children (those whose LoadEventXML succeeds), created with the
        /// type GetEventConfigType gives.
        /// </summary>
        protected virtual bool LoadLoggingFunctionXML(XmlElement objLoggingFunctionConfigNode)
        {
            if (objLoggingFunctionConfigNode == null)
                return false;
            ReadingsType = (ReadingsTypeEnum)LoggerConfig.GetEnum(objLoggingFunctionConfigNode, "ReadingsType",
                typeof(ReadingsTypeEnum), ReadingsTypeEnum.Flow);
            DataInterval = TimeSpan.FromSeconds(LoggerConfig.GetInvariantDouble(objLoggingFunctionConfigNode, "DataInterval", 0));
            DataUnits = new DataUnitsType((DataUnitsEnum)LoggerConfig.GetEnum(objLoggingFunctionConfigNode, "DataUnits",
                typeof(DataUnitsEnum), DataUnitsEnum.NONE));

            Events.Clear();
            foreach (XmlNode objNode in objLoggingFunctionConfigNode.ChildNodes)
            {
                XmlElement objEventElement = objNode as XmlElement;
                if (objEventElement == null || objEventElement.Name != LoggerConfig.EVENT_ELEMENT)
                    continue;
                EventConfig objEvent = (EventConfig)LoggerConfig.CreateChild(GetEventConfigType(), this);
                if (objEvent.LoadXml(objEventElement))
                    Events.Add(objEvent);
            }
            return true;
        }

        /// <summary>
        /// Answers the messages it knows, adding to arData, and says whether it did.
        /// "getreportcontrols": report rows as label, value pairs (kind of readings and interval).
        /// </summary>
        public virtual bool GetCustomLoggingFunctionInfo(string strMessage, ref ArrayList arData)
        {
            if (strMessage == null)
                return false;
            switch (strMessage.ToLower())
            {
                case "getreportcontrols":
                    if (arData == null)
                        arData = new ArrayList();
                    arData.Add("Readings :");
                    arData.Add(ReadingsType.ToString());
                    arData.Add("Interval :");
                    arData.Add(DataInterval.ToString());
                    return true;
            }
            return false;
        }

        internal bool SaveXml(XmlElement a_objElement)
        {
            return SaveLoggingFunctionXML(a_objElement);
        }

        internal bool LoadXml(XmlElement a_objElement)
        {
            return LoadLoggingFunctionXML(a_objElement);
        }
    }
}
