/*
 * Reads a PWPLCML XML configuration file into a Logger object. It fills the logger's header
 * fields, channels, logging functions, events, sensors, sensor applications and digital outputs.
 * An XmlTextReader makes one forward pass, and each element's name chooses a block that reads
 * attributes onto an object the logger already holds or onto one the block creates. Nesting is not
 * tracked: a child element applies to whichever channel, logging function or sensor was selected
 * last, so order in the file carries the structure. False comes back when no element exists or the
 * root is not PWPLCML; bad values throw instead.
 */
using System;
using DalleRex.CommonData;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using DalleRex.PrimeLogComms;
using DalleRex.CommonLib;
using System.Xml;

namespace DalleRex.PrimeLogUI
{
	/// <summary>
	/// Holds no state of its own; every result is written into the Logger passed to LoadConfig, so
	/// one instance can load any number of files.
	/// </summary>
	public class XMLConfig
	{
		public XMLConfig()
		{
		}

		/// <summary>
		/// Returns true after reading every node. Objects picked by Index attributes must already
		/// exist in a_objLogger, because the method writes into them rather than creating them. A
		/// missing attribute is not skipped: GetAttribute gives null, which Convert turns into 0 or
		/// false and which string fields store as null, so absent values overwrite earlier ones.
		/// </summary>
		public bool LoadConfig(string astrFilename,Logger a_objLogger)
		{
			// These locals are the current targets until the file selects its own channel, logging
			// function, event, sensor or output, so an element that appears before its parent
			// writes into these objects instead.
			Channel				lchChannel = new Channel(enChanType.UNAVAILABLE_CHANNEL,enChanNum.CHAN_1);
			LoggerData			lldLogger = new LoggerData(enLogFuncType.LloggingMode,enChanNum.CHAN_1,0);
			Event				levEvent = new Event();
			DigitalSensor		ldsSensor = new DigitalSensor();
			AnalogueSensor		lasSensor = new AnalogueSensor();
			DigitalOutput		ldoOutput = new DigitalOutput();
			string				lstrVal;
			int                 lint;

			XmlTextReader reader = new XmlTextReader(astrFilename);
			// With no resolver, the reader does not fetch external resources such as a DTD or
			// external entities named in the file.
			reader.XmlResolver = null;
			// The finally below closes the file also when an error escapes to the caller.
			try
			{
			// look for a PWPLCML header or fail
			do
			{
				// Skips the declaration, comments and whitespace up to the first element; a file
				// that ends before any element gives false.
				if (reader.Read() == false)
				{
					// early termination
					reader.Close();
					return false;
				}

			}
			while (reader.NodeType != XmlNodeType.Element);
			// The comparison is case-sensitive, so a root named pwplcml is rejected.
			if (reader.Name != "PWPLCML")
			{
				// early termination
				reader.Close();
				return false;
			}

			
			// the main loop to go through every single element in the document
			// break does not break out of control within while loops
			while (reader.Read())
			{
				// Only Element nodes do work. End elements are ignored, so leaving a Channel
				// element does not clear the current channel.
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// Load in the Header section of the PWPLCML file
						if (reader.Name == "Header")
						{
							uint usSerial;
							int  llChannels;

							lstrVal = reader.GetAttribute("SerialNumber");
							// TryParse sets usSerial to 0 on failure, so "12A", a negative value
							// or anything above 4294967295 stores 0 rather than throwing.
							usSerial = 0;
							// This uses TryParse and therefore doesn't matter
							//  that the user does not input a number
							UInt32.TryParse(lstrVal,out usSerial);
							a_objLogger.SerialNumber = usSerial;

							// Each of these string fields becomes null when its attribute is
							// absent.
							a_objLogger.SiteName = reader.GetAttribute("Sitename");
							a_objLogger.TestName= reader.GetAttribute("Testname");
							a_objLogger.Node = reader.GetAttribute("Node");
							a_objLogger.DMA = reader.GetAttribute("DMA");
							a_objLogger.GridRefEast = reader.GetAttribute("GridRefEast");
							a_objLogger.GridRefNorth = reader.GetAttribute("GridRefNorth");
							a_objLogger.Notes = reader.GetAttribute("Notes");
							// The enum cast does not check that the number is defined, so a value
							// such as 99 is stored as it stands; a non-numeric value throws
							// FormatException.
							a_objLogger.LoggerType = (enLoggerType)Convert.ToInt32(reader.GetAttribute("LoggerType"));

							lstrVal = reader.GetAttribute("Channels");
							llChannels = Convert.ToInt32(lstrVal);
							a_objLogger.Channels = llChannels;

							lstrVal = reader.GetAttribute("NewConfig");
							// Convert.ToBoolean accepts "True" or "False" in any case; "1" or
							// "yes" throws FormatException.
							a_objLogger.NewConfig = Convert.ToBoolean(lstrVal);
						}
						// load in the channel information
						else if (reader.Name == "Channel")
						{
							// Index picks an existing channel, and an index outside LoggChannel
							// throws. The chosen channel stays current for the LoggingFunction,
							// DigitalSensor and AnalogueSensor elements that follow.
							lstrVal = reader.GetAttribute("Index");
							lint = Convert.ToInt32(lstrVal);
							lchChannel = a_objLogger.LoggChannel[lint];

							lstrVal = reader.GetAttribute("Type");
							lchChannel.ChannelType = (enChanType)Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("Available");
							lchChannel.ChannelAvailable = Convert.ToBoolean(lstrVal);

							lstrVal = reader.GetAttribute("SensorType");
							lchChannel.SensorType = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("MeasurementType");
							lchChannel.MeasType = (LoggingFunctionEnum)Convert.ToInt32(lstrVal);
						}
						// load in the channels logger information
						else if (reader.Name == "LoggingFunction")
						{
							// The index is looked up in the channel selected by the last Channel
							// element. This logging function stays current for the Event elements
							// after it.
							lstrVal = reader.GetAttribute("Index");
							lint = Convert.ToInt32(lstrVal);
							lldLogger = lchChannel.m_objLoggerData[lint];

							lstrVal = reader.GetAttribute("ChannelNum");
							lldLogger.ChannelNumber = (enChanNum)Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("LoggingMode");
							lldLogger.LoggingMode = (enLogFuncMode)Convert.ToInt32(lstrVal);
							// Only dated mode reads StartTime and StopTime. In any other mode,
							// Start and End keep whatever values they already held.
							if (lldLogger.LoggingMode == enLogFuncMode.Ldated)
							{
								JulianConversion jc = new JulianConversion();
								System.DateTime dt;
								// use dates
								LanguageConversion	lcCon = new LanguageConversion();

								// The date text is parsed with the format provider from
								// LanguageConversion and converted to Julian seconds. A missing
								// StartTime or StopTime makes DateTime.Parse throw
								// ArgumentNullException.
								dt = DateTime.Parse(reader.GetAttribute("StartTime"),lcCon.DateTimeFormat);
								lldLogger.Start = (uint)jc.DateTimeToJulSecs(dt);
								dt = DateTime.Parse(reader.GetAttribute("StopTime"),lcCon.DateTimeFormat);
								lldLogger.End = (uint)jc.DateTimeToJulSecs(dt);

                               
							}

							lstrVal = reader.GetAttribute("PhantomLoggingMode");
							lldLogger.PhantomLoggingMode = (enLogFuncMode)Convert.ToInt32(lstrVal);

							// Measurement interval in this case is the period between logged readings.
							lstrVal = reader.GetAttribute("MeasInterval");
							lldLogger.MeasurementInterval = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("PhantomMeasInterval");
							lldLogger.PhantomMeasurementInterval = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("MeasType");
							lldLogger.MeasurementType = (LoggingFunctionEnum)Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("MeasUnits");
							// MeasUnits holds a number that is resolved against the
							// MeasurementType set just above, so this step must come after
							// MeasType is read.
							lldLogger.MeasurementUnits = DataUnitsType.FindPrimeLogDataUnit(lldLogger.MeasurementType, Convert.ToInt32(lstrVal));
						}
						// load in an event
						else if (reader.Name == "Event")
						{
							lstrVal = reader.GetAttribute("Index");
							lint = Convert.ToInt32(lstrVal);
							// The event comes from the logging function selected last, not from
							// any parent element in the XML.
							levEvent = lldLogger.mEvent[lint];

							lstrVal = reader.GetAttribute("EventType");
							levEvent.EventType = (enEventType)Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("Output");
							levEvent.Output = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("CVR");
							// Byte values outside 0 to 255, such as "256", throw
							// OverflowException; the Int16 thresholds below accept -32768 to
							// 32767.
							levEvent.cvr = Convert.ToByte(lstrVal);

							lstrVal = reader.GetAttribute("HiThres");
							levEvent.HighThreshold = Convert.ToInt16(lstrVal);

							lstrVal = reader.GetAttribute("LoThres");
							levEvent.LowThreshold = Convert.ToInt16(lstrVal);

							lstrVal = reader.GetAttribute("Deadband");
							levEvent.DeadBand = Convert.ToInt16(lstrVal);

							lstrVal = reader.GetAttribute("VolThres");
							levEvent.VolumeThreshold = Convert.ToUInt32(lstrVal);

							lstrVal = reader.GetAttribute("Alarm");
							levEvent.Alarm = Convert.ToByte(lstrVal);
						}
							// load the digital sensor information
						else if (reader.Name == "DigitalSensor")
						{
							// This makes the channel's digital sensor current. The FlowMeter,
							// RainGauge, Pump and OverflowSensor elements that follow set its
							// Application.
							ldsSensor = lchChannel.DigSensor;

							lstrVal = reader.GetAttribute("SensorType");
							ldsSensor.SensorType = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("SensorConfig");
							ldsSensor.SensorConfig = Convert.ToByte(lstrVal);

							lstrVal = reader.GetAttribute("Application");
							ldsSensor.ApplicationInt = (CmdHostDigitalInfo.enDigApp)Convert.ToInt32(lstrVal);
						}
						else if (reader.Name == "FlowMeter")
						{
							float fCal;

							lstrVal = reader.GetAttribute("MeterType");
							lint = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("FCal");
							fCal = Convert.ToSingle(lstrVal);

							// Each of these elements replaces the whole application object. The
							// FlowMeter casts below work because the object was assigned here.
							ldsSensor.Application = new FlowMeter(lint,fCal);

							lstrVal = reader.GetAttribute("SampleSeconds");
							((FlowMeter)ldsSensor.Application).SamplePeriod = Convert.ToUInt32(lstrVal);

							lstrVal = reader.GetAttribute("FlowTotalIndex");
							((FlowMeter)ldsSensor.Application).FlowTotalIndex = Convert.ToUInt32(lstrVal);

							lstrVal = reader.GetAttribute("LowFlows");
							((FlowMeter)ldsSensor.Application).LowFlows = Convert.ToBoolean(lstrVal);

							lstrVal = reader.GetAttribute("M1");
							// M1 and C1 are set on the base application, so every digital
							// application reads them the same way.
							ldsSensor.Application.m_usM1 = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("C1");
							ldsSensor.Application.m_usC1 = Convert.ToUInt16(lstrVal);

						}
						else if (reader.Name == "RainGauge")
						{
							float fHeightPerTip;

							lstrVal = reader.GetAttribute("HeightPerTip");
							fHeightPerTip = Convert.ToSingle(lstrVal);
							ldsSensor.Application = new RainGauge(fHeightPerTip);
	
							lstrVal = reader.GetAttribute("M1");
							ldsSensor.Application.m_usM1 = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("C1");
							ldsSensor.Application.m_usC1 = Convert.ToUInt16(lstrVal);
						}
						else if (reader.Name == "Pump")
						{
							bool bActiveHigh;
							float fFlowRate;

							lstrVal = reader.GetAttribute("ActiveHigh");
							bActiveHigh = Convert.ToBoolean(lstrVal);

							lstrVal = reader.GetAttribute("FlowRate");
							fFlowRate = Convert.ToSingle(lstrVal);

							// The pump's flow rate is always tagged as ldm3ps; the file gives no
							// unit for it.
							ldsSensor.Application = new Pump(fFlowRate,DataUnitsEnum.ldm3ps,bActiveHigh);
				
							lstrVal = reader.GetAttribute("M1");
							ldsSensor.Application.m_usM1 = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("C1");
							ldsSensor.Application.m_usC1 = Convert.ToUInt16(lstrVal);
						}
						else if (reader.Name == "OverflowSensor")
						{
							bool bActiveHigh;

							lstrVal = reader.GetAttribute("ActiveHigh");
							bActiveHigh = Convert.ToBoolean(lstrVal);

							ldsSensor.Application = new OverflowSensor(bActiveHigh);

							lstrVal = reader.GetAttribute("M1");
							ldsSensor.Application.m_usM1 = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("C1");
							ldsSensor.Application.m_usC1 = Convert.ToUInt16(lstrVal);
						}
						// End of Digital sensor
						else if (reader.Name == "AnalogueSensor")
						{
							// This makes the channel's analogue sensor current for the
							// sensor-subtype, weir, channel, table and formula elements after it.
							lasSensor = lchChannel.AnaSensor;

							lstrVal = reader.GetAttribute("SensorType");
							// SetSensor runs before the other fields are set. AmpGain is then
							// written to whatever Sensor object exists after that call.
							lasSensor.SetSensor((enAnaSensType)Convert.ToInt32(lstrVal));

							lstrVal = reader.GetAttribute("Internal");
							lasSensor.SensorInternal = Convert.ToBoolean(lstrVal);

							lstrVal = reader.GetAttribute("SensorConfig");
							lasSensor.SensorConfig = Convert.ToByte(lstrVal);

							lstrVal = reader.GetAttribute("SensorIndex");
							lasSensor.SensorIndex = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("Application");
							lasSensor.ApplicationInt = (enAnaApp)Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("AmpGain");
							lasSensor.Sensor.AmpGain = Convert.ToSingle(lstrVal);

						}
						else if (reader.Name == "TransducerSensor")
						{
							// The subtype replaces Sensor, carrying over values from the previous
							// sensor. Offset, GroundLevel, PCal and Range are all read again
							// below, so AmpGain is the only carried value that survives; for
							// example, an AmpGain of 2.5 read on AnalogueSensor stays 2.5.
							if (lasSensor.Sensor != null)
							{
								lasSensor.Sensor = new TransducerSensor(lasSensor.Sensor.PCAL,lasSensor.Sensor.Offset,
									lasSensor.Sensor.GroundLevel,lasSensor.Sensor.AmpGain,lasSensor.Sensor.Range);
							}
							else
							{
								// With no earlier sensor, the default constructor is used, and
								// AmpGain keeps that constructor's value.
								lasSensor.Sensor = new TransducerSensor();
							}

							lstrVal = reader.GetAttribute("NonLinearity");
							((TransducerSensor)lasSensor.Sensor).NonLinear = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("Offset");
							lasSensor.Sensor.Offset = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("GroundLevel");
							lasSensor.Sensor.GroundLevel = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("PCal");
							lasSensor.Sensor.PCAL= Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("Range");
							lasSensor.Sensor.Range = Convert.ToSingle(lstrVal);
						}
						else if (reader.Name == "CurrentSensor")
						{
							if (lasSensor.Sensor != null)
							{
								// Range and Offset are carried over but then overwritten from the
								// attributes below, so, as with the transducer, only AmpGain
								// survives from the previous sensor.
								lasSensor.Sensor = new CurrentSensor(lasSensor.Sensor.Range,
									lasSensor.Sensor.Offset,lasSensor.Sensor.AmpGain);
							}
							else
							{
								lasSensor.Sensor = new CurrentSensor();
							}

							lstrVal = reader.GetAttribute("CurrentGain");
							((CurrentSensor)lasSensor.Sensor).CurrentGain = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("CurrentImpedance");
							((CurrentSensor)lasSensor.Sensor).CurrentImpendence = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("CurrentOffset");
							((CurrentSensor)lasSensor.Sensor).CurrentOffset = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("MinScale");
							((CurrentSensor)lasSensor.Sensor).MinScale = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("FullScale");
							((CurrentSensor)lasSensor.Sensor).FullScale = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("Offset");
							lasSensor.Sensor.Offset = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("GroundLevel");
							lasSensor.Sensor.GroundLevel = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("PCal");
							lasSensor.Sensor.PCAL = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("Range");
							lasSensor.Sensor.Range = Convert.ToSingle(lstrVal);
						}
 						else if (reader.Name == "VoltageSensor")
						{
							if (lasSensor.Sensor != null)
							{
								// Uses the same carry-over as the current sensor. Only AmpGain
								// outlives the attribute reads that follow.
								lasSensor.Sensor = new VoltageSensor(lasSensor.Sensor.Range,
									lasSensor.Sensor.Offset,lasSensor.Sensor.AmpGain);
							}
							else
							{
								lasSensor.Sensor = new VoltageSensor();
							}

							lstrVal = reader.GetAttribute("VoltageGain");
							((VoltageSensor)lasSensor.Sensor).VoltGain = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("VoltageImpedance");
							((VoltageSensor)lasSensor.Sensor).VoltImpendance = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("VoltageOffset");
							((VoltageSensor)lasSensor.Sensor).VoltOffset = Convert.ToUInt16(lstrVal);

							lstrVal = reader.GetAttribute("MinScale");
							((VoltageSensor)lasSensor.Sensor).MinScale = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("FullScale");
							((VoltageSensor)lasSensor.Sensor).FullScale = Convert.ToSingle(lstrVal);

							// voltage Direct Sensor
							lstrVal = reader.GetAttribute("Offset");
							lasSensor.Sensor.Offset = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("GroundLevel");
							lasSensor.Sensor.GroundLevel = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("PCal");
							lasSensor.Sensor.PCAL = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("Range");
							lasSensor.Sensor.Range = Convert.ToSingle(lstrVal);
						}
						else if (reader.Name == "RectangularWeir")
						{
							float fWidth;
							float fCrestHeight;
							float fMaxHead;
							float fMinHead;

							lstrVal = reader.GetAttribute("Width");
							fWidth = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("CrestHeight");
							fCrestHeight = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MaxHead");
							fMaxHead = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MinHead");
							fMinHead = Convert.ToSingle(lstrVal);

							// The weir, venturi, lookup table and formula elements each replace
							// the analogue sensor's Application, so for one sensor only the last
							// of them stays.
							lasSensor.Application = new RectangularWeir(fWidth,fCrestHeight,fMaxHead,fMinHead);
						}
						else if (reader.Name == "ConstrictedRectangularWeir")
						{
							float fChannelWidth;
							float fNotchWidth;
							float fCrestHeight;
							float fMaxHead;
							float fMinHead;

							lstrVal = reader.GetAttribute("ChannelWidth");
							fChannelWidth = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("NotchWidth");
							fNotchWidth = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("CrestHeight");
							fCrestHeight = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MaxHead");
							fMaxHead = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MinHead");
							fMinHead = Convert.ToSingle(lstrVal);

							lasSensor.Application = new ConstrictedRectangularWeir(fChannelWidth,fNotchWidth,fCrestHeight,fMaxHead,fMinHead);
						}
						else if (reader.Name == "VNotchWeir")
						{
							float fChannelWidth;
							float fNotchAngle;
							float fCrestHeight;
							float fMaxHead;
							float fMinHead;

							lstrVal = reader.GetAttribute("ChannelWidth");
							fChannelWidth = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("NotchAngle");
							fNotchAngle = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("CrestHeight");
							fCrestHeight = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MaxHead");
							fMaxHead = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MinHead");
							fMinHead = Convert.ToSingle(lstrVal);

							lasSensor.Application = new VNotchWeir(fChannelWidth,fNotchAngle,fCrestHeight,fMaxHead,fMinHead);
						}
						else if (reader.Name == "VenturiChannel")
						{						
							float fChannelWidth;
							float fCoeffInVel;
							float fCoeffWallFric;
							float fMaxHead;
							float fMinHead;
							
							lstrVal = reader.GetAttribute("ChannelWidth");						
							fChannelWidth = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("CoeffInVel");						
							fCoeffInVel = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("CoeffWallFric");
							fCoeffWallFric = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MaxHead");
							fMaxHead = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MinHead");
							fMinHead = Convert.ToSingle(lstrVal);

							// The constructor takes the two coefficients before the channel width,
							// which is a different order from the attributes read above.
							lasSensor.Application = new VenturiChannel(fCoeffInVel,fCoeffWallFric,
								fChannelWidth,fMaxHead,fMinHead); 
						}
						else if (reader.Name == "LookupTable")
						{					
							// A new, empty table replaces the application. Any earlier TableEntry
							// values for this sensor are dropped, so entries must come after their
							// LookupTable element.
							lasSensor.Application = new LookupTable();

							lstrVal = reader.GetAttribute("Entries");						
							((LookupTable)lasSensor.Application).Entries = Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("HeightUnits");
							((LookupTable)lasSensor.Application).HeightUnits = DataUnitsType.FindPrimeLogDataUnit(LoggingFunctionEnum.Height, Convert.ToInt32(lstrVal));

							lstrVal = reader.GetAttribute("FlowUnits");
							((LookupTable)lasSensor.Application).FlowUnits = DataUnitsType.FindPrimeLogDataUnit(LoggingFunctionEnum.Flow, Convert.ToInt32(lstrVal));  
						}
						else if (reader.Name == "TableEntry")
						{
							int lintEntry;

							lstrVal = reader.GetAttribute("Index");						
							// The index goes straight into the Height and Flow arrays, with no
							// check against Entries. The cast needs the current application to be
							// a LookupTable, so an entry with no LookupTable before it throws.
							lintEntry= Convert.ToInt32(lstrVal);

							lstrVal = reader.GetAttribute("Height");						
							((LookupTable)lasSensor.Application).Height[lintEntry] = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("Flow");						
							((LookupTable)lasSensor.Application).Flow[lintEntry] = Convert.ToSingle(lstrVal); 
						}
						else if (reader.Name == "PolynomialFormula")
						{						
							float fA;
							float fB;
							float fC;
							float fD;
							float fN;
							float fMaxHead;
							float fMinHead;
							
							lstrVal = reader.GetAttribute("A");						
							fA = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("B");						
							fB = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("C");
							fC = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("D");
							fD = Convert.ToSingle(lstrVal);

							// Attribute names are case-sensitive, so this exponent must be written
							// as a lowercase n in the file.
							lstrVal = reader.GetAttribute("n");
							fN = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MaxHead");
							fMaxHead = Convert.ToSingle(lstrVal);

							lstrVal = reader.GetAttribute("MinHead");
							fMinHead = Convert.ToSingle(lstrVal);

							lasSensor.Application = new PolynomialFormula(fA,fB,fC,fD,fN,fMaxHead,fMinHead); 
						}

						// load the digital output information
						else if (reader.Name == "Output")
						{
							lstrVal = reader.GetAttribute("Index");
							lint = Convert.ToInt32(lstrVal);
							// Outputs are indexed on the logger itself, not on a channel, so they
							// do not depend on the current channel.
							ldoOutput = a_objLogger.DigOutput[lint];

							lstrVal = reader.GetAttribute("Available");
							ldoOutput.OutputAvailable = Convert.ToBoolean(lstrVal);

							lstrVal = reader.GetAttribute("ActiveHigh");
							ldoOutput.ActiveHigh = Convert.ToBoolean(lstrVal);

							lstrVal = reader.GetAttribute("VolThres");
							ldoOutput.VolumeThreshold = Convert.ToUInt32(lstrVal);

						}
						break;
					case XmlNodeType.Text:
						break;
					case XmlNodeType.EndElement:
						break;
				}
			}

			// A PWPLCML root with no child elements still reaches this point and returns true,
			// leaving the logger unchanged.
			reader.Close();
			return true;
			}
			finally
			{
				// This runs after both early returns and after the normal end, so Close may be
				// called a second time; it also closes the file when a Convert or Parse call
				// throws.
				reader.Close();
			}
		}
	}
}
