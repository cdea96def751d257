/*
 * Extends event configuration with a digital output index, which is stored as an "Output" XML
 * attribute and reported in the report controls. It also turns a logger's raw event log into
 * grouped event data. GetEventData builds one typed entry per log entry according to its event
 * type. When the entry's channel has a digital sensor, it attaches a data block carrying
 * sensor-specific parameters. It then groups the entries by channel ID and wraps every group in a
 * single EventData labelled with the site name or the serial number.
 */
using System;
using System.Collections;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogComms;

namespace DalleRex.PrimeLogUI.Config
{
	public class PrimeLogEventConfig : EventConfig
	{
		public bool ActiveHigh;
		/// <summary>
		/// The value -1 means no output is assigned. In that case SaveEventXML writes no attribute
		/// and the report controls skip it. PopulateOldEvent treats other values as 1-based and
		/// subtracts one before storing them on the device event.
		/// </summary>
		public int OutputIndex = -1;

		public PrimeLogEventConfig(PrimeLoggingFunctionConfig objLoggingFunctionConfig) : 
			base(objLoggingFunctionConfig)
		{
		}

		#region LoggerConfig implementations

		/// <summary>
		/// The output attribute is added only after the base save succeeds, and only when an output
		/// is set.
		/// </summary>
		protected override bool SaveEventXML(XmlElement objEventConfigElement)
		{
			bool bResult = base.SaveEventXML(objEventConfigElement);
			if(bResult)
				if(OutputIndex != -1)
					objEventConfigElement.SetAttribute("Output", OutputIndex.ToString());
			return bResult;
		}

		protected override bool LoadEventXML(XmlElement objEventConfigElement)
		{
			// When the base load fails, OutputIndex is not read and keeps its previous value.
			bool bResult = base.LoadEventXML(objEventConfigElement);
			if(bResult)
				OutputIndex = PrimeLogConfig.GetXMLAttributeInt(objEventConfigElement, "Output", "");
			return bResult;
		}

		/// <summary>
		/// The message is matched case-insensitively. For "getreportcontrols" the method appends a
		/// label/value pair only when OutputIndex is above zero, yet returns true even when it adds
		/// nothing. Any other message returns the base result unchanged.
		/// </summary>
		public override bool GetCustomEventInfo(string strMessage, ref ArrayList arData)
		{
			bool bResult = base.GetCustomEventInfo(strMessage, ref arData);
			switch(strMessage.ToLower())
			{
				case "getreportcontrols":
					if(OutputIndex > 0)
					{
						arData.Add(PrimeLogConfig.resourceManager.GetString("srOutputIndex:"));
						arData.Add(OutputIndex.ToString());
					}
					bResult = true;
					break;
			}
			return bResult;
		}
		#endregion

		/// <summary>
		/// Returns an ArrayList holding exactly one EventData, whose blocks are keyed by channel
		/// ID.
		/// </summary>
		public static ArrayList GetEventData(EventLog a_EventLog, 
			Logger a_Logger)
		{
			ArrayList arEventData = new ArrayList();

			System.Collections.Generic.Dictionary<string, EventDataBlock> arEvents = new System.Collections.Generic.Dictionary<string, EventDataBlock>();
			EventDataBlock objEventDataBlock = null;

			foreach(EventLogEntry objEventLogEntry in a_EventLog.EventLogEntries)
			{
				EventEntry objEventEntry = null;
				objEventDataBlock = null;

				// The entry is built from the event type. Each case copies the raw EventState into
				// the matching typed state enum.
				switch(objEventLogEntry.EventType)
				{
					case CommonData.EventType.DataLoggingEvent:
						objEventEntry = new DataLoggingEventEntry();
						(objEventEntry as DataLoggingEventEntry).EventState = (DataLoggingEventState)objEventLogEntry.EventState;
						break;
					case CommonData.EventType.ThresholdEvent:
						objEventEntry = new ThresholdEventEntry();
						(objEventEntry as ThresholdEventEntry).Channel = 
							ChannelConfig.IndexToID(objEventLogEntry.m_intChannel);
						(objEventEntry as ThresholdEventEntry).Value = objEventLogEntry.m_dblValue;
						(objEventEntry as ThresholdEventEntry).EventState = 
							(ThresholdEventState)objEventLogEntry.EventState;
						// The threshold value is read from the logger's current channel settings
						// (data index 0, event 0), not stored with the log entry. A state other
						// than low or high leaves ThresholdValue unset.
						switch((objEventEntry as ThresholdEventEntry).EventState)
						{
							case ThresholdEventState.ThresholdLowEvent:
								(objEventEntry as ThresholdEventEntry).ThresholdValue = a_Logger.LoggChannel[ChannelConfig.idToIndex((objEventEntry as ThresholdEventEntry).Channel)].m_objLoggerData[0].mEvent[0].LowThreshold;
								break;
							case ThresholdEventState.ThresholdHighEvent:
								(objEventEntry as ThresholdEventEntry).ThresholdValue = a_Logger.LoggChannel[ChannelConfig.idToIndex((objEventEntry as ThresholdEventEntry).Channel)].m_objLoggerData[0].mEvent[0].HighThreshold;
								break;
						}
						(objEventEntry as ThresholdEventEntry).Alarmed =
							a_Logger.LoggChannel[ChannelConfig.idToIndex((objEventEntry as ThresholdEventEntry).Channel)].m_objLoggerData[Convert.ToInt32(enLogFuncType.LOGFUNC_READING)].mEvent[Convert.ToInt32(enEventNum.EVENT_PRIMARY)].Alarm != 0;
						break;
					case CommonData.EventType.ChangeOfStateEvent:
						objEventEntry = new ChangeOfStateEventEntry();
						(objEventEntry as ChangeOfStateEventEntry).Channel = ChannelConfig.IndexToID(objEventLogEntry.m_intChannel);
						(objEventEntry as ChangeOfStateEventEntry).EventState = (ChangeOfStateEventState)objEventLogEntry.EventState;

						break;
					case CommonData.EventType.SystemEvent:
						objEventEntry = new SystemEventEntry();
						(objEventEntry as SystemEventEntry).EventState = (SystemEventState)objEventLogEntry.EventState;
						// Only the two output-change states carry an output index, which is taken
						// from the entry's m_bytCVR byte.
						if((objEventEntry as SystemEventEntry).EventState == SystemEventState.SystemOutput1Change ||
							(objEventEntry as SystemEventEntry).EventState == SystemEventState.SystemOutput2Change)
                            (objEventEntry as SystemEventEntry).OutputIndex = objEventLogEntry.m_bytCVR;

						break;
				}
				objEventEntry.EventTime = objEventLogEntry.m_dtDateTime;
				objEventEntry.EventType = objEventLogEntry.EventType;

				EventDataBlockTypes objEventDataBlockTypes = EventDataBlockTypes.Generic;

				// The channel is looked up by the entry's raw index. Entries on channels without a
				// digital sensor get a plain Generic block.
				if(a_Logger.LoggChannel[objEventLogEntry.m_intChannel].DigSensor != null)
				{
					if(objEventEntry is ChangeOfStateEventEntry)
					{
						switch(a_Logger.LoggChannel[objEventLogEntry.m_intChannel].DigSensor.
							ApplicationInt)
						{
							// Pump, overflow and rain gauge channels each receive a block type and
							// named parameters. Numbers are formatted to two decimals with the
							// language's number format, for example a flow rate of 3.456 becomes
							// "3.46".
							case CmdHostDigitalInfo.enDigApp.DIG_APP_PUMP_MONITOR:
								(objEventEntry as ChangeOfStateEventEntry).DataBlockType = 
									EventDataBlockTypes.Pump;
								objEventDataBlockTypes = EventDataBlockTypes.Pump;
								objEventDataBlock = new EventDataBlock(objEventDataBlockTypes);
								objEventDataBlock.ExtraParameters.Add("FlowRate", 
									((PrimeLogControl.Pump)a_Logger.LoggChannel[
									objEventLogEntry.m_intChannel].DigSensor.Application).FlowRate.ToString("F2", 
									new LanguageConversion().NumberFormat));
								objEventDataBlock.ExtraParameters.Add("ActiveHigh", 
									((PrimeLogControl.Pump)a_Logger.LoggChannel[
									objEventLogEntry.m_intChannel].DigSensor.Application).ActiveHigh.ToString());
								objEventDataBlock.ExtraParameters.Add("Channel", 
									ChannelConfig.IndexToID(objEventLogEntry.m_intChannel));
								break;
							case CmdHostDigitalInfo.enDigApp.DIG_APP_FPG_MONITOR:
								(objEventEntry as ChangeOfStateEventEntry).DataBlockType = 
									EventDataBlockTypes.Overflow;
								objEventDataBlockTypes = EventDataBlockTypes.Overflow;
								objEventDataBlock = new EventDataBlock(objEventDataBlockTypes);
								objEventDataBlock.ExtraParameters.Add("ActiveHigh", 
									((OverflowSensor)a_Logger.LoggChannel[
									objEventLogEntry.m_intChannel].DigSensor.Application).ActiveHigh.ToString());
								objEventDataBlock.ExtraParameters.Add("Channel", 
									ChannelConfig.IndexToID(objEventLogEntry.m_intChannel));
								break;
							case CmdHostDigitalInfo.enDigApp.DIG_APP_RAIN_GAUGE:
								(objEventEntry as ChangeOfStateEventEntry).DataBlockType = 
									EventDataBlockTypes.RainGauge;
								objEventDataBlockTypes = EventDataBlockTypes.RainGauge;
								objEventDataBlock = new EventDataBlock(objEventDataBlockTypes);
								objEventDataBlock.ExtraParameters.Add("HeightPerTip", 
									((RainGauge)a_Logger.LoggChannel[
									objEventLogEntry.m_intChannel].DigSensor.Application).HeightPerTip.ToString(
									"F2", new LanguageConversion().NumberFormat));
								objEventDataBlock.ExtraParameters.Add("Channel", 
									ChannelConfig.IndexToID(objEventLogEntry.m_intChannel));
								break;
						}
					}
					else if(objEventEntry is SystemEventEntry)
					{
						objEventDataBlockTypes = EventDataBlockTypes.Generic;
						objEventDataBlock = new EventDataBlock(objEventDataBlockTypes);
					}
				}
				// This fallback covers other event types and other sensor applications, so every
				// entry ends up in some block.
				if(objEventDataBlock == null)
				{
					objEventDataBlock = new EventDataBlock(objEventDataBlockTypes);
				}
				objEventDataBlock.EventDataEntries.Add(objEventEntry);
				string strID = 
					ChannelConfig.IndexToID(objEventLogEntry.m_intChannel);
				// Entries whose channel index maps to no ID are grouped under the key "Generic".
				if(strID == "")
					strID = "Generic";
				// Only a channel's first entry decides its block type and parameters; later
				// entries join that block and the blocks built for them are dropped. For example,
				// if a pump channel logs a threshold event first, its block is Generic and later
				// pump change-of-state entries go into that Generic block.
				if(arEvents.ContainsKey(strID))
					arEvents[strID].AddEvent(objEventEntry);
				else
					arEvents.Add(strID, objEventDataBlock);
			}
			EventData objEventData = new EventData();
			arEventData.Add(objEventData);
			foreach(EventDataBlock objDataBlock in arEvents.Values)
			{
				objEventData.SetEventDataBlock(objDataBlock);
			}
			// An empty site name falls back to the logger's serial number.
			if(a_Logger.SiteName != "")
				objEventData.SiteName = a_Logger.SiteName;
			else
				objEventData.SiteName = a_Logger.SerialNumber.ToString();
			return arEventData;
		}
	}
}
