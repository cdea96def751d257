// Stand-in for DalleRex.CommonData's LoggerConfig: the base of a logger family's site setup (its
// channels, their logging functions and events) and of its XML form. CreateXmlDoc writes, and
// LoadXMLData reads, this document:
//   <LoggerConfig SerialNumber SiteName LoggerDescription PhoneNumber Notes LoggerFamily ConfigVersion ...>
//     ...                                  (what the family's SaveXMLLoggerConfigSection adds)
//     <ChannelConfig ID Description SensorName LoggingFunction ...>
//       <LoggingFunctionConfig ReadingsType DataInterval DataUnits ...>
//         <EventConfig EventType HighThreshold LowThreshold Deadband Threshold Alarm ... />
// Each Save*/Load* virtual gets the element of its own object; the family subclasses add to it.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml;
using DalleRex.CommonLib;

namespace DalleRex.CommonData
{
    public class LoggerConfig
    {
        /// <summary>The setup format version CreateXmlDoc writes.</summary>
        private const double CURRENT_CONFIG_VERSION = 1.05;

        internal const string LOGGER_ELEMENT = "LoggerConfig";
        internal const string CHANNEL_ELEMENT = "ChannelConfig";
        internal const string LOGGING_FUNCTION_ELEMENT = "LoggingFunctionConfig";
        internal const string EVENT_ELEMENT = "EventConfig";

        public LoggerConfig()
        {
            SerialNumber = "";
            SiteName = "";
            LoggerDescription = "";
            PhoneNumber = "";
            Notes = "";
            LoggerFamily = "";
            Channels = new ArrayList();
            ConfigVersion = CURRENT_CONFIG_VERSION;
        }

        public string SerialNumber { get; set; }
        public string SiteName { get; set; }
        public string LoggerDescription { get; set; }
        public string PhoneNumber { get; set; }
        public string Notes { get; set; }
        public string LoggerFamily { get; set; }
        /// <summary>The channel setups (ChannelConfig or the family's subclass).</summary>
        public ArrayList Channels { get; set; }
        /// <summary>Format version of the setup: the version read by LoadXMLData, else the current one.</summary>
        public double ConfigVersion { get; set; }
        /// <summary>The document being written by CreateXmlDoc or read by LoadXMLData.</summary>
        public XmlDocument XMLDocument { get; set; }

        /// <summary>The type of the channel setups LoadXMLData creates.</summary>
        public virtual Type GetChannelConfigType()
        {
            return typeof(ChannelConfig);
        }

        /// <summary>Writes the logger's own attributes on the logger element.</summary>
        protected virtual void SaveXMLLoggerConfigSection(XmlElement objLoggerConfigElement)
        {
            objLoggerConfigElement.SetAttribute("SerialNumber", SerialNumber ?? "");
            objLoggerConfigElement.SetAttribute("SiteName", SiteName ?? "");
            objLoggerConfigElement.SetAttribute("LoggerDescription", LoggerDescription ?? "");
            objLoggerConfigElement.SetAttribute("PhoneNumber", PhoneNumber ?? "");
            objLoggerConfigElement.SetAttribute("Notes", Notes ?? "");
            objLoggerConfigElement.SetAttribute("LoggerFamily", LoggerFamily ?? "");
            objLoggerConfigElement.SetAttribute("ConfigVersion", CURRENT_CONFIG_VERSION.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Called once the whole document (all channels) is written.</summary>
        protected virtual void SaveXMLLoggerConfigFinished(XmlElement objLoggerConfigElement)
        {
        }

        /// <summary>Reads the logger's own attributes from the logger element.</summary>
        protected virtual void LoadXMLLoggerConfigSection(XmlElement objLoggerConfigNode)
        {
            SerialNumber = GetXMLAttributeString(objLoggerConfigNode, "SerialNumber", "");
            SiteName = GetXMLAttributeString(objLoggerConfigNode, "SiteName", "");
            LoggerDescription = GetXMLAttributeString(objLoggerConfigNode, "LoggerDescription", "");
            PhoneNumber = GetXMLAttributeString(objLoggerConfigNode, "PhoneNumber", "");
            Notes = GetXMLAttributeString(objLoggerConfigNode, "Notes", "");
            LoggerFamily = GetXMLAttributeString(objLoggerConfigNode, "LoggerFamily", "");
            ConfigVersion = ReadVersion(objLoggerConfigNode);
        }

        /// <summary>
        /// Replaces this setup with the one in the document: the logger section, then each channel
        /// (kept when its LoadChannelXML succeeds) with its logging functions (kept when their
        /// LoadLoggingFunctionXML succeeds; these load their events).
        /// </summary>
        public void LoadXMLData(XmlDocument a_objDoc)
        {
            XMLDocument = a_objDoc;
            Channels.Clear();
            XmlElement objRoot = a_objDoc.DocumentElement;
            if (objRoot != null && objRoot.Name != LOGGER_ELEMENT)
                objRoot = a_objDoc.GetElementsByTagName(LOGGER_ELEMENT)[0] as XmlElement;
            if (objRoot == null)
                return;

            // Channels and the family's section compare with the version, so it is known first.
            ConfigVersion = ReadVersion(objRoot);
            LoadXMLLoggerConfigSection(objRoot);

            foreach (XmlNode objChannelNode in objRoot.ChildNodes)
            {
                XmlElement objChannelElement = objChannelNode as XmlElement;
                if (objChannelElement == null || objChannelElement.Name != CHANNEL_ELEMENT)
                    continue;
                ChannelConfig objChannel = (ChannelConfig)CreateChild(GetChannelConfigType(), this);
                objChannel.LoggerConfig = this;
                if (!objChannel.LoadXml(objChannelElement))
                    continue;

                objChannel.LoggingFunctions.Clear();
                foreach (XmlNode objFunctionNode in objChannelElement.ChildNodes)
                {
                    XmlElement objFunctionElement = objFunctionNode as XmlElement;
                    if (objFunctionElement == null || objFunctionElement.Name != LOGGING_FUNCTION_ELEMENT)
                        continue;
                    LoggingFunctionConfig objFunction = (LoggingFunctionConfig)CreateChild(objChannel.GetLoggingFunctionConfigType(), objChannel);
                    objFunction.ChannelConfig = objChannel;
                    if (objFunction.LoadXml(objFunctionElement))
                        objChannel.LoggingFunctions.Add(objFunction);
                }
                Channels.Add(objChannel);
            }
        }

        /// <summary>
        /// Writes this setup as a new document (also kept in XMLDocument): the logger section, each
        /// channel, its logging functions and their events. An object whose Save* returns false is
        /// left out.
        /// </summary>
        public XmlDocument CreateXmlDoc()
        {
            XmlDocument objDoc = new XmlDocument();
            XMLDocument = objDoc;
            objDoc.AppendChild(objDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement objRoot = objDoc.CreateElement(LOGGER_ELEMENT);
            objDoc.AppendChild(objRoot);

            SaveXMLLoggerConfigSection(objRoot);

            foreach (ChannelConfig objChannel in Channels)
            {
                if (objChannel.LoggerConfig == null)
                    objChannel.LoggerConfig = this;
                XmlElement objChannelElement = objDoc.CreateElement(CHANNEL_ELEMENT);
                objRoot.AppendChild(objChannelElement);
                if (!objChannel.SaveXml(objChannelElement))
                {
                    objRoot.RemoveChild(objChannelElement);
                    continue;
                }
                foreach (LoggingFunctionConfig objFunction in objChannel.LoggingFunctions)
                {
                    if (objFunction.ChannelConfig == null)
                        objFunction.ChannelConfig = objChannel;
                    XmlElement objFunctionElement = objDoc.CreateElement(LOGGING_FUNCTION_ELEMENT);
                    objChannelElement.AppendChild(objFunctionElement);
                    if (!objFunction.SaveXml(objFunctionElement))
                        objChannelElement.RemoveChild(objFunctionElement);
                }
            }

            SaveXMLLoggerConfigFinished(objRoot);
            return objDoc;
        }

        /// <summary>True when setups, logged data and events go to a remote database server: the host runs as the server.</summary>
        public static bool SaveRemote()
        {
            return SystemSettings.Instance.Application == SystemSettings.AppType.BinocularsServer;
        }

        #region Attribute readers
        // Each reads an attribute of a node; a missing node/attribute, or text that does not parse, gives
        // the default text parsed the same way (an empty default gives "", false or 0). Numbers are read
        // in the current culture (as ToString() wrote them), else in the invariant culture.

        public static string GetXMLAttributeString(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            if (a_objNode == null || a_objNode.Attributes == null)
                return a_strDefault;
            XmlAttribute objAttribute = a_objNode.Attributes[a_strName];
            return objAttribute != null ? objAttribute.Value : a_strDefault;
        }

        public static bool GetXMLAttributeBoolean(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            bool blnValue;
            if (TryParseBoolean(GetXMLAttributeString(a_objNode, a_strName, a_strDefault), out blnValue))
                return blnValue;
            TryParseBoolean(a_strDefault, out blnValue);
            return blnValue;
        }

        public static int GetXMLAttributeInt(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            return (int)GetInteger(a_objNode, a_strName, a_strDefault, int.MinValue, int.MaxValue);
        }

        public static uint GetXMLAttributeUInt(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            return (uint)GetInteger(a_objNode, a_strName, a_strDefault, uint.MinValue, uint.MaxValue);
        }

        public static ushort GetXMLAttributeUShort(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            return (ushort)GetInteger(a_objNode, a_strName, a_strDefault, ushort.MinValue, ushort.MaxValue);
        }

        public static byte GetXMLAttributeByte(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            return (byte)GetInteger(a_objNode, a_strName, a_strDefault, byte.MinValue, byte.MaxValue);
        }

        public static float GetXMLAttributeFloat(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            return (float)GetXMLAttributeDouble(a_objNode, a_strName, a_strDefault);
        }

        public static float GetXMLAttributeSingle(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            return (float)GetXMLAttributeDouble(a_objNode, a_strName, a_strDefault);
        }

        public static double GetXMLAttributeDouble(XmlNode a_objNode, string a_strName, string a_strDefault)
        {
            double dblValue;
            if (TryParseDouble(GetXMLAttributeString(a_objNode, a_strName, a_strDefault), out dblValue))
                return dblValue;
            TryParseDouble(a_strDefault, out dblValue);
            return dblValue;
        }
        #endregion

        #region Helpers shared with the channel, logging-function and event setups

        /// <summary>Creates a child setup of the given type, passing the parent to a constructor that takes it.</summary>
        internal static object CreateChild(Type a_objType, object a_objParent)
        {
            foreach (ConstructorInfo objConstructor in a_objType.GetConstructors())
            {
                ParameterInfo[] arParameters = objConstructor.GetParameters();
                if (arParameters.Length == 1 && arParameters[0].ParameterType.IsInstanceOfType(a_objParent))
                    return objConstructor.Invoke(new object[] { a_objParent });
            }
            return Activator.CreateInstance(a_objType);
        }

        /// <summary>Reads a number this library wrote (invariant culture).</summary>
        internal static double GetInvariantDouble(XmlNode a_objNode, string a_strName, double a_dblDefault)
        {
            double dblValue;
            string strValue = GetXMLAttributeString(a_objNode, a_strName, null);
            if (strValue != null && double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblValue))
                return dblValue;
            return a_dblDefault;
        }

        /// <summary>Reads an enum value this library wrote, by name (any case) or number.</summary>
        internal static object GetEnum(XmlNode a_objNode, string a_strName, Type a_objEnumType, object a_objDefault)
        {
            string strValue = GetXMLAttributeString(a_objNode, a_strName, "").Trim();
            if (strValue.Length == 0)
                return a_objDefault;
            try
            {
                return Enum.Parse(a_objEnumType, strValue, true);
            }
            catch (ArgumentException)
            {
                return a_objDefault;
            }
        }

        private static double ReadVersion(XmlNode a_objNode)
        {
            // A setup without a version predates versioning: the oldest format.
            return GetInvariantDouble(a_objNode, "ConfigVersion", 1.0);
        }

        private static long GetInteger(XmlNode a_objNode, string a_strName, string a_strDefault, long a_lngMin, long a_lngMax)
        {
            long lngValue;
            if (TryParseInteger(GetXMLAttributeString(a_objNode, a_strName, a_strDefault), a_lngMin, a_lngMax, out lngValue))
                return lngValue;
            TryParseInteger(a_strDefault, a_lngMin, a_lngMax, out lngValue);
            return lngValue;
        }

        private static bool TryParseInteger(string a_strValue, long a_lngMin, long a_lngMax, out long a_lngValue)
        {
            a_lngValue = 0;
            if (a_strValue == null)
                return false;
            string strValue = a_strValue.Trim();
            if (!long.TryParse(strValue, NumberStyles.Integer, CultureInfo.CurrentCulture, out a_lngValue)
                && !long.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out a_lngValue))
                return false;
            if (a_lngValue < a_lngMin || a_lngValue > a_lngMax)
            {
                a_lngValue = 0;
                return false;
            }
            return true;
        }

        private static bool TryParseDouble(string a_strValue, out double a_dblValue)
        {
            a_dblValue = 0;
            if (a_strValue == null)
                return false;
            string strValue = a_strValue.Trim();
            return double.TryParse(strValue, NumberStyles.Float, CultureInfo.CurrentCulture, out a_dblValue)
                || double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out a_dblValue);
        }

        private static bool TryParseBoolean(string a_strValue, out bool a_blnValue)
        {
            a_blnValue = false;
            if (a_strValue == null)
                return false;
            string strValue = a_strValue.Trim();
            if (bool.TryParse(strValue, out a_blnValue))
                return true;
            if (strValue == "1")
            {
                a_blnValue = true;
                return true;
            }
            return strValue == "0";
        }
        #endregion
    }
}
