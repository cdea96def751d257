// Stand-in for DalleRex.CommonData's ChannelConfig: the base of one channel's setup (its ID,
// description, sensor, what it measures, and its logging functions) and of its XML element
// (see LoggerConfig.cs for the document layout). Channel IDs are letters: index 0 is "A", 1 is "B" ...;
// old setups numbered channels from 1 ("1" is index 0).
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace DalleRex.CommonData
{
    public class ChannelConfig
    {
        private const int MAX_CHANNELS = 26;

        private XmlDocument m_objXMLDocument;

        public ChannelConfig()
        {
            ID = "";
            Description = "";
            SensorName = "";
            LoggingFunction = LoggingFunctionEnum.Nil;
            LoggingFunctions = new ArrayList();
        }

        public ChannelConfig(LoggerConfig a_objLoggerConfig) : this()
        {
            LoggerConfig = a_objLoggerConfig;
        }

        public string ID { get; set; }
        public string Description { get; set; }
        public string SensorName { get; set; }
        /// <summary>What the channel measures.</summary>
        public LoggingFunctionEnum LoggingFunction { get; set; }
        /// <summary>The channel's logging functions (LoggingFunctionConfig or the family's subclass).</summary>
        public ArrayList LoggingFunctions { get; set; }
        /// <summary>The setup this channel belongs to.</summary>
        public LoggerConfig LoggerConfig { get; set; }

        /// <summary>The document being written or read (the owning setup's, unless set).</summary>
        public XmlDocument XMLDocument
        {
            get
            {
                if (m_objXMLDocument != null)
                    return m_objXMLDocument;
                return LoggerConfig != null ? LoggerConfig.XMLDocument : null;
            }
            set { m_objXMLDocument = value; }
        }

        /// <summary>The type of the logging-function setups created when loading.</summary>
        public virtual Type GetLoggingFunctionConfigType()
        {
            return typeof(LoggingFunctionConfig);
        }

        /// <summary>Writes the channel's attributes on its own element (the logging functions are written after it).</summary>
        protected virtual bool SaveChannelXML(XmlElement objLoggerConfigElement)
        {
            objLoggerConfigElement.SetAttribute("ID", ID ?? "");
            objLoggerConfigElement.SetAttribute("Description", Description ?? "");
            objLoggerConfigElement.SetAttribute("SensorName", SensorName ?? "");
            objLoggerConfigElement.SetAttribute("LoggingFunction", LoggingFunction.ToString());
            return true;
        }

        /// <summary>Reads the channel's attributes from its own element (the logging functions are read after it).</summary>
        protected virtual bool LoadChannelXML(XmlElement objLoggerConfigNode)
        {
            if (objLoggerConfigNode == null)
                return false;
            ID = LoggerConfig.GetXMLAttributeString(objLoggerConfigNode, "ID", "");
            Description = LoggerConfig.GetXMLAttributeString(objLoggerConfigNode, "Description", "");
            SensorName = LoggerConfig.GetXMLAttributeString(objLoggerConfigNode, "SensorName", "");
            LoggingFunction = (LoggingFunctionEnum)LoggerConfig.GetEnum(objLoggerConfigNode, "LoggingFunction",
                typeof(LoggingFunctionEnum), LoggingFunctionEnum.Nil);
            return true;
        }

        /// <summary>
        /// Answers the messages it knows, adding to arData, and says whether it did.
        /// "getreportcontrols": report rows as label, value pairs (channel and what it measures).
        /// </summary>
        public virtual bool GetCustomChannelInfo(string strMessage, ref ArrayList arData)
        {
            if (strMessage == null)
                return false;
            switch (strMessage.ToLower())
            {
                case "getreportcontrols":
                    if (arData == null)
                        arData = new ArrayList();
                    arData.Add("Channel :");
                    arData.Add(Description != "" ? Description : ID);
                    arData.Add("Measurement :");
                    arData.Add(LoggingFunction.ToString());
                    return true;
            }
            return false;
        }

        /// <summary>Channel index of an ID ("A" is 0); -1 for an ID that is not a channel letter.</summary>
        public static int idToIndex(string a_strID)
        {
            if (a_strID == null)
                return -1;
            string strID = a_strID.Trim().ToUpperInvariant();
            if (strID.Length != 1 || strID[0] < 'A' || strID[0] >= 'A' + MAX_CHANNELS)
                return -1;
            return strID[0] - 'A';
        }

        /// <summary>ID of a channel index (0 is "A"); "" for an index that is not a channel.</summary>
        public static string IndexToID(int a_intIndex)
        {
            if (a_intIndex < 0 || a_intIndex >= MAX_CHANNELS)
                return "";
            return ((char)('A' + a_intIndex)).ToString();
        }

        /// <summary>Channel index of an old-style ID, the channel number counted from 1 ("1" is 0); -1 when it is not one.</summary>
        public static int OldStyleIDToIndex(string a_strID)
        {
            int intNumber;
            if (a_strID == null || !int.TryParse(a_strID.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out intNumber))
                return -1;
            if (intNumber < 1 || intNumber > MAX_CHANNELS)
                return -1;
            return intNumber - 1;
        }

        internal bool SaveXml(XmlElement a_objElement)
        {
            return SaveChannelXML(a_objElement);
        }

        internal bool LoadXml(XmlElement a_objElement)
        {
            return LoadChannelXML(a_objElement);
        }
    }
}
