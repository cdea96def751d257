/*
 * Bridges a channel's logging function between the XML configuration and the device-side
 * LoggerData record. Saving rebuilds the interval and the event list from LoggerDataObject,
 * creating a default record if none exists. The base class then writes them, and this class adds
 * mode, schedule, units and phantom attributes and tags the Output elements tied to active events.
 * Loading lets the base class read first, then fills a fresh LoggerData from the attributes. It
 * converts pre-1.03 event elements and copies each event config into a device event slot chosen
 * from its output index.
 */
using System;
using System.Collections;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.PrimeLogControl;

namespace DalleRex.PrimeLogUI.Config
{
	public class PrimeLoggingFunctionConfig : LoggingFunctionConfig
	{
		/// <summary>
		/// The device record stays null until a load or the first save creates it.
		/// </summary>
		public LoggerData LoggerDataObject;

		public PrimeLoggingFunctionConfig(PrimeLogChannelConfig a_objPrimLogChannelConfig): 
			base(a_objPrimLogChannelConfig)
		{
			AllowZeroInterval = true;
		}

		public override Type GetEventConfigType()
		{
			return typeof(PrimeLogEventConfig);
		}

		/// <summary>
		/// Copies an event config into a device event, converting the 1-based OutputIndex into the
		/// device's 0-based Output. For example, OutputIndex 2 becomes Output 1, while -1 stays -1
		/// to mean no output.
		/// </summary>
		private void PopulateOldEvent(PrimeLogEventConfig objEventConfig, Event objEvent)
		{
			objEvent.EventType = (enEventType)objEventConfig.EventType;
			objEvent.Output = objEventConfig.OutputIndex;
			if(objEvent.Output != -1)
				objEvent.Output--;
			objEvent.HighThreshold = (float)objEventConfig.HighThreshold;
			objEvent.LowThreshold = (float)objEventConfig.LowThreshold;
			objEvent.DeadBand = (float)objEventConfig.Deadband;
			objEvent.VolumeThreshold = (uint)objEventConfig.Threshold;
			objEvent.Alarm = (byte)(objEventConfig.Alarm ? 1 : 0);
		}

		/// <summary>
		/// Status and Binary both map to the binary function. Any readings type not listed returns
		/// LOGFUNC_UNUSED.
		/// </summary>
		public static enLogFuncType ReadingsTypeToLogFuncType(ReadingsTypeEnum a_enReadingsType)
		{
			enLogFuncType objLogFuncType = enLogFuncType.LOGFUNC_UNUSED;
			switch(a_enReadingsType)
			{
				case ReadingsTypeEnum.Flow:
					objLogFuncType  = enLogFuncType.LOGFUNC_FLOW;
					break;
				case ReadingsTypeEnum.Totaliser:
					objLogFuncType  = enLogFuncType.LOGFUNC_TOTALISER;
					break;
				case ReadingsTypeEnum.PulseFlow:
					objLogFuncType  = enLogFuncType.LOGFUNC_PULSEFLOW;
					break;
				case ReadingsTypeEnum.Reading:
					objLogFuncType  = enLogFuncType.LOGFUNC_READING;
					break;
                case ReadingsTypeEnum.Status:
                case ReadingsTypeEnum.Binary:
					objLogFuncType  = enLogFuncType.LOGFUNC_BINARY;
					break;
			}
			return objLogFuncType;
		}
		
		#region LoggerConfig implementations

		protected override bool SaveLoggingFunctionXML(XmlElement objLoggingFunctionConfigElement)
		{
			bool bResult;			

			// The default record is built from the readings type, the channel index and the sensor
			// application.
			if(LoggerDataObject == null)
			{
				int intAppInt = GetApplicationInt();
				LoggerDataObject = new LoggerData(ReadingsTypeToLogFuncType(ReadingsType), (enChanNum)ChannelConfig.idToIndex(ChannelConfig.ID), intAppInt);
			}
			// DataInterval is rebuilt from the device interval index before the base save, so the
			// saved interval comes from the device index, in seconds.
			DataInterval = 
				new TimeSpan(0, 0, 0, (int)PLUtility.Instance.IndexToMeasInt(
				LoggerDataObject.MeasurementInterval));
			// Events is rebuilt from the device events each time this runs, so a second save, or
			// a save after a load, writes each event once.
			Events.Clear();
			for(enEventNum intEventNum = enEventNum.EVENT_PRIMARY; 
				intEventNum < enEventNum.MAX_EVENTS; intEventNum++)
			{
				Event objEvent = LoggerDataObject.mEvent[(int)intEventNum];
				// Disabled device events produce no event config and are not saved.
				if(objEvent.EventType != enEventType.EVENT_DISABLED)
				{
					PrimeLogEventConfig objEventConfig = 
						Events[Events.Add(new PrimeLogEventConfig(this))] 
						as PrimeLogEventConfig;
					objEventConfig.EventType = (EventSetupType)objEvent.EventType;
					objEventConfig.HighThreshold = objEvent.HighThreshold;
					objEventConfig.LowThreshold = objEvent.LowThreshold;
					objEventConfig.Deadband = objEvent.DeadBand;
					objEventConfig.Alarm = objEvent.Alarm != 0;

					if(objEvent.Output >= 0)
					{
						// The device's 0-based Output becomes a 1-based OutputIndex. ActiveHigh is
						// read from the logger's digital output at the 0-based position, so Output
						// 0 gives OutputIndex 1 and reads DigOutput[0].
						objEventConfig.OutputIndex = objEvent.Output + 1;
						objEventConfig.ActiveHigh = (ChannelConfig.LoggerConfig 
							as PrimeLogConfig).LoggerObject.DigOutput[objEventConfig.OutputIndex - 1].ActiveHigh;
					}
				}
			}

			// The base save must follow the rebuild above so it writes the fresh interval and
			// events.
			bResult = base.SaveLoggingFunctionXML (objLoggingFunctionConfigElement);

			if(LoggerDataObject != null)
			{
				objLoggingFunctionConfigElement.SetAttribute("LoggingMode", LoggerDataObject.LoggingMode.ToString());

				// Start and stop times are written only in Schedule mode. They are converted from
				// Julian values to DateTime and formatted with the language's date-time format.
				if(LoggerDataObject.LoggingMode == enLogFuncMode.Schedule)
				{
					JulianConversion objJulianConversion = new JulianConversion();
					LanguageConversion objLanguageConversion = new LanguageConversion();
					objLoggingFunctionConfigElement.SetAttribute("StartTime", 
						objJulianConversion.JulianToDateTime(LoggerDataObject.Start).ToString(objLanguageConversion.DateTimeFormat));
					objLoggingFunctionConfigElement.SetAttribute("StopTime", 
						objJulianConversion.JulianToDateTime(LoggerDataObject.End).ToString(objLanguageConversion.DateTimeFormat));
				}

				objLoggingFunctionConfigElement.SetAttribute("MeasUnitsIndex", 
					LoggerDataObject.MeasurementUnits.GetPrimeLogdataUnitIndex(LoggerDataObject.MeasurementType).ToString());
			
				objLoggingFunctionConfigElement.SetAttribute("PhantomLoggingMode", 
					LoggerDataObject.PhantomLoggingMode.ToString());
				objLoggingFunctionConfigElement.SetAttribute("PhantomMeasInterval", 
					LoggerDataObject.PhantomMeasurementInterval.ToString());

				// For each enabled event with an output, every Output element in the whole
				// document whose Index equals Output + 1 is stamped with this channel ID and
				// readings type. A later save of another function that uses the same output
				// overwrites these attributes.
				for(int intIndex = 0; intIndex < LoggerDataObject.mEvent.Length; intIndex++)
				{
					if(LoggerDataObject.mEvent[intIndex].Output != -1 && 
						LoggerDataObject.mEvent[intIndex].EventType != enEventType.EVENT_DISABLED)
					{
						foreach(XmlElement objOutputElement in 
							XMLDocument.DocumentElement.GetElementsByTagName("Output"))
						{
							if(PrimeLogConfig.GetXMLAttributeInt(objOutputElement, "Index", "") ==
								LoggerDataObject.mEvent[intIndex].Output + 1)
							{
								objOutputElement.SetAttribute("Channel", ChannelConfig.ID);
								objOutputElement.SetAttribute("LoggingFunction", 
									ReadingsType.ToString());
							}
						}
					}
				}
			}
			return bResult;
		}

		/// <summary>
		/// Any exception in the load is logged and turns into a false result.
		/// </summary>
		protected override bool LoadLoggingFunctionXML(XmlElement objLoggingFunctionConfigNode)
		{
			try
			{
				bool bResult = base.LoadLoggingFunctionXML (objLoggingFunctionConfigNode);

				// A new LoggerData replaces any earlier one, so device values not read below keep
				// the new record's defaults.
				int intAppInt = GetApplicationInt();
				LoggerDataObject = new LoggerData(ReadingsTypeToLogFuncType(ReadingsType), (enChanNum)ChannelConfig.idToIndex(ChannelConfig.ID), intAppInt);

				// The mode is parsed case-insensitively. A missing or unknown value throws, which
				// ends the load with false.
				LoggerDataObject.LoggingMode = (enLogFuncMode)Enum.Parse(typeof(enLogFuncMode), PrimeLogConfig.GetXMLAttributeString(objLoggingFunctionConfigNode, "LoggingMode", ""), true);
				if(LoggerDataObject.LoggingMode == enLogFuncMode.Schedule)
				{
					JulianConversion objJulianConversion = new JulianConversion();
					LanguageConversion objLanguageConversion = new LanguageConversion();
					// The schedule times are parsed with the language's date-time format and
					// stored as Julian seconds.
					DateTime dtDateTime = DateTime.Parse(PrimeLogConfig.GetXMLAttributeString(objLoggingFunctionConfigNode, "StartTime", ""), objLanguageConversion.DateTimeFormat);
					LoggerDataObject.Start = (uint)objJulianConversion.DateTimeToJulSecs(dtDateTime);
					dtDateTime = DateTime.Parse(PrimeLogConfig.GetXMLAttributeString(objLoggingFunctionConfigNode, "StopTime", ""), 
						objLanguageConversion.DateTimeFormat);
					LoggerDataObject.End = (uint)objJulianConversion.DateTimeToJulSecs(dtDateTime);
				}

				LoggerDataObject.PhantomLoggingMode = (enLogFuncMode)Enum.
					Parse(typeof(enLogFuncMode), 
					PrimeLogConfig.GetXMLAttributeString
					(objLoggingFunctionConfigNode, "PhantomLoggingMode", ""), true);
				// The loaded interval in seconds is turned into the device's interval index.
				LoggerDataObject.MeasurementInterval = PLUtility.Instance.MeasIntToIndex((long)DataInterval.TotalSeconds);

				LoggerDataObject.PhantomMeasurementInterval = PrimeLogConfig.GetXMLAttributeInt
					(objLoggingFunctionConfigNode, "PhantomMeasInterval", "");

				// Configurations older than 1.03 store their events as "Event" elements, which are
				// converted here.
				if(ChannelConfig.LoggerConfig.ConfigVersion < 1.03)
				{
					XmlNodeList objListEventConfigNodes = 
						objLoggingFunctionConfigNode.GetElementsByTagName("Event");
					for(int intIndex = 0; intIndex < objListEventConfigNodes.Count; intIndex++)
					{
						enEventNum intEventNum = enEventNum.EVENT_PRIMARY;
						int intOutput = PrimeLogConfig.GetXMLAttributeInt(objListEventConfigNodes[intIndex], "Output", "");
						// The output is reduced by 2 until it is at most 1, which picks a slot.
						// For example, Output 4 gives 4 → 2 → 0 and slot 1; Output 3 gives 3 → 1
						// and slot 2; a negative output stays on the primary slot.
						for(; intOutput > 1; intOutput -= 2);
						if(intOutput >= 0)
						{
							intEventNum = (enEventNum)(1 + intOutput);
						}
						PrimeLogEventConfig objEventConfig = new PrimeLogEventConfig(this);
						objEventConfig.EventType = (EventSetupType)Enum.Parse(typeof(enEventType), 
							PrimeLogConfig.GetXMLAttributeString
							(objListEventConfigNodes[intIndex], "EventType", ""), true);
						objEventConfig.OutputIndex = PrimeLogConfig.GetXMLAttributeInt
							(objListEventConfigNodes[intIndex], "Output", "");
						objEventConfig.HighThreshold = PrimeLogConfig.GetXMLAttributeFloat
							(objListEventConfigNodes[intIndex], "HiThres", "");
						objEventConfig.LowThreshold = PrimeLogConfig.GetXMLAttributeFloat
							(objListEventConfigNodes[intIndex], "LoThres", "");
						objEventConfig.Deadband = PrimeLogConfig.GetXMLAttributeFloat
							(objListEventConfigNodes[intIndex], "Deadband", "");
						objEventConfig.Alarm = PrimeLogConfig.GetXMLAttributeByte
							(objListEventConfigNodes[intIndex], "Alarm", "") != 0;

						// The config joins Events only when the chosen slot's device event is not
						// disabled. CVR and VolThres are written to the slot either way.
						if(LoggerDataObject.mEvent[(int)intEventNum].EventType != 
							enEventType.EVENT_DISABLED)
						{
							Events.Add(objEventConfig);
						}
						LoggerDataObject.mEvent[(int)intEventNum].cvr = 
							PrimeLogConfig.GetXMLAttributeByte
							(objListEventConfigNodes[intIndex], "CVR", "");
						LoggerDataObject.mEvent[(int)intEventNum].VolumeThreshold = 
							PrimeLogConfig.GetXMLAttributeUInt
							(objListEventConfigNodes[intIndex], "VolThres", "");
					}
				}
				// Every event config is copied into a slot. OutputIndex is 1-based, so it is first
				// reduced by one: OutputIndex 3 gives 2 → 0 and slot 1, while -1 gives -2 and the
				// primary slot. When two configs map to the same slot, the later one overwrites
				// the earlier.
				foreach(PrimeLogEventConfig objEventConfig in Events)
				{
					enEventNum intEventNum = enEventNum.EVENT_PRIMARY;
					int intOutput = objEventConfig.OutputIndex - 1;
					for(; intOutput > 1; intOutput -= 2);
					if(intOutput >= 0)
					{
						intEventNum = (enEventNum)(1 + intOutput);
					}
					PopulateOldEvent(objEventConfig, LoggerDataObject.mEvent[(int)intEventNum]);
				}

				// Units are set only when the attribute exists; otherwise the record's default
				// units stay.
				if(objLoggingFunctionConfigNode.HasAttribute("MeasUnitsIndex"))
				{
					LoggerDataObject.MeasurementUnits = 
						DataUnitsType.FindPrimeLogDataUnit(LoggerDataObject.MeasurementType, 
						PrimeLogConfig.GetXMLAttributeInt(objLoggingFunctionConfigNode, 
						"MeasUnitsIndex", ""));
				}

				return bResult;
			}
			catch(Exception e)
			{
				CLPrimeLog.LogError(this, e);
			}
			return false;
		}

		/// <summary>
		/// The analogue sensor's application takes precedence over the digital one. The result is 0
		/// when there is no sensor, or when the channel config is not a PrimeLogChannelConfig.
		/// </summary>
		int GetApplicationInt()
		{
			int intAppInt = 0;
			PrimeLogChannelConfig objPrimeLogChannelConfig = ChannelConfig as PrimeLogChannelConfig;
			if(objPrimeLogChannelConfig != null)
			{
				if(objPrimeLogChannelConfig.objAnalogueSensor == null)
				{
					if(objPrimeLogChannelConfig.objDigitalSensor != null)
					{
						intAppInt = (int)objPrimeLogChannelConfig.objDigitalSensor.ApplicationInt;
					}
				}
				else 
				{
					intAppInt = (int)objPrimeLogChannelConfig.objAnalogueSensor.ApplicationInt;
				}
			}
			return intAppInt;
		}

		/// <summary>
		/// Report controls are appended as label/value pairs, matched case-insensitively. Without a
		/// device record an empty string stands in for the logging method, and the schedule rows
		/// are added only in Schedule mode. Exceptions are shown in a message box and the method
		/// returns false.
		/// </summary>
		public override bool GetCustomLoggingFunctionInfo(string strMessage,
			ref ArrayList arData)
		{
			try
			{
				bool bResult = base.GetCustomLoggingFunctionInfo (strMessage, ref arData);
				switch(strMessage.ToLower())
				{
					case "getreportcontrols":
						arData.Add(PrimeLogConfig.resourceManager.GetString("srLoggingMethod"));
						if(LoggerDataObject != null)
						{
							arData.Add(LoggerDataObject.LoggingModeDescription);
							if(LoggerDataObject.LoggingMode == enLogFuncMode.Schedule)
							{
								JulianConversion objJulianConversion = new JulianConversion();
								LanguageConversion objLanguageConversion = new LanguageConversion();
								arData.Add(PrimeLogConfig.resourceManager.GetString("srStart"));
								arData.Add(objJulianConversion.JulianToDateTime(LoggerDataObject.Start).ToString(objLanguageConversion.DateTimeFormat));
								arData.Add(PrimeLogConfig.resourceManager.GetString("srFinish"));
								arData.Add(objJulianConversion.JulianToDateTime(LoggerDataObject.End).ToString(objLanguageConversion.DateTimeFormat));
							}
						}
						else
						{
							arData.Add("");
						}
						arData.Add(PrimeLogConfig.resourceManager.GetString("srUnits"));
						arData.Add(DataUnits.ToString());
						bResult = true;
						break;
				}
				return bResult;
			}
			catch(Exception e)
			{
				ModelessMessageBox.Show(e.Message);
			}
			return false;
		}
		#endregion
	}
}
