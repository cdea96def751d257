// Stand-in for DalleRex.CommonData's EventConfig: the base of one event's setup (event type,
// thresholds, deadband, alarm) and of its XML element (see LoggerConfig.cs for the document layout).
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace DalleRex.CommonData
{
    /// <summary>Event types, numbered like the logger family's own event types (used only through casts).</summary>
    public enum EventSetupType
    {
    }

    public class EventConfig
    {
        public EventConfig(LoggingFunctionConfig a_objLoggingFunctionConfig)
        {
        }

        public EventSetupType EventType { get; set; }
        public double HighThreshold { get; set; }
        public double LowThreshold { get; set; }
        public double Deadband { get; set; }
        /// <summary>Volume threshold.</summary>
        public double Threshold { get; set; }
        public bool Alarm { get; set; }

        /// <summary>Writes the event's attributes on its own element.</summary>
        protected virtual bool SaveEventXML(XmlElement objEventConfigElement)
        {
            objEventConfigElement.SetAttribute("EventType", ((int)EventType).ToString(CultureInfo.InvariantCulture));
            objEventConfigElement.SetAttribute("HighThreshold", HighThreshold.ToString("R", CultureInfo.InvariantCulture));
            objEventConfigElement.SetAttribute("LowThreshold", LowThreshold.ToString("R", CultureInfo.InvariantCulture));
            objEventConfigElement.SetAttribute("Deadband", Deadband.ToString("R", CultureInfo.InvariantCulture));
            objEventConfigElement.SetAttribute("Threshold", Threshold.ToString("R", CultureInfo.InvariantCulture));
            objEventConfigElement.SetAttribute("Alarm", Alarm.ToString());
            return true;
        }

        /// <summary>Reads the event's attributes from its own element.</summary>
        protected virtual bool LoadEventXML(XmlElement objEventConfigElement)
        {
            if (objEventConfigElement == null)
                return false;
            EventType = (EventSetupType)(int)LoggerConfig.GetInvariantDouble(objEventConfigElement, "EventType", 0);
            HighThreshold = LoggerConfig.GetInvariantDouble(objEventConfigElement, "HighThreshold", 0);
            LowThreshold = LoggerConfig.GetInvariantDouble(objEventConfigElement, "LowThreshold", 0);
            Deadband = LoggerConfig.GetInvariantDouble(objEventConfigElement, "Deadband", 0);
            Threshold = LoggerConfig.GetInvariantDouble(objEventConfigElement, "Threshold", 0);
            Alarm = LoggerConfig.GetXMLAttributeBoolean(objEventConfigElement, "Alarm", "false");
            return true;
        }

        /// <summary>
        /// Answers the messages it knows, adding to arData, and says whether it did.
        /// "getreportcontrols": report rows as label, value pairs (type, thresholds, deadband, alarm).
        /// </summary>
        public virtual bool GetCustomEventInfo(string strMessage, ref ArrayList arData)
        {
            if (strMessage == null)
                return false;
            switch (strMessage.ToLower())
            {
                case "getreportcontrols":
                    if (arData == null)
                        arData = new ArrayList();
                    arData.Add("Event type :");
                    arData.Add(EventType.ToString());
                    arData.Add("High threshold :");
                    arData.Add(HighThreshold.ToString());
                    arData.Add("Low threshold :");
                    arData.Add(LowThreshold.ToString());
                    arData.Add("Deadband :");
                    arData.Add(Deadband.ToString());
                    arData.Add("Alarm :");
                    arData.Add(Alarm ? "Yes" : "No");
                    return true;
            }
            return false;
        }

        internal bool SaveXml(XmlElement a_objElement)
        {
            return SaveEventXML(a_objElement);
        }

        internal bool LoadXml(XmlElement a_objElement)
        {
            return LoadEventXML(a_objElement);
        }
    }
}
