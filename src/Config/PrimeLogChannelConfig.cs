/*
 * Holds one PrimeLog logger channel's sensor setup and moves it to and from the XML configuration.
 * The setup is either a digital sensor with a flow meter, rain gauge, pump or overflow
 * application, or an analogue sensor of transducer, current or voltage type with a weir, venturi,
 * lookup table or polynomial application. SaveChannelXML and LoadChannelXML each run the base
 * version first, then write or read sibling elements under the channel's element; LoadChannelXML
 * tries the digital loader before the analogue one. Loading fills the public sensor fields, which
 * both saving and GetCustomChannelInfo read afterwards. GetCustomChannelInfo answers string
 * queries by appending values to a list, including label and value pairs for printed reports.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using DalleRex.CommonLib;
using DalleRex.CommonData;
using DalleRex.ModemComms;
using DalleRex.SerialComms;
using DalleRex.PrimeLogComms;

using DalleRex.PrimeLogControl;

using DalleRex.PrimeLogControl.Sensors;

namespace DalleRex.PrimeLogUI.Config
{
	/// <summary>
	/// Configuration information for a PrimeLog Channel.
	/// </summary>
	public class PrimeLogChannelConfig : ChannelConfig
	{
		#region Public Member Variables
		//DigitalSensors
		public DigitalSensor objDigitalSensor;
		/// <summary>
		/// Application objects for a digital channel. One call of LoadDigitalChannels fills at most
		/// one of these four, and SaveChannelXML writes only the first non-null one in this order.
		/// </summary>
		public FlowMeter objFlowMeter;
		public RainGauge objRainGauge;
		public Pump objPump;
		public OverflowSensor objOverflowSensor;

		/// <summary>
		/// Analogue channel sensor, holding the sensor type object in Sensor and the application
		/// object in Application. SaveChannelXML only looks at it when objDigitalSensor is null.
		/// </summary>
		public AnalogueSensor objAnalogueSensor;

			/// <summary>
			/// Typed views of objAnalogueSensor.Sensor. LoadAnalogueChannels points one of them at
			/// the same object it stores in Sensor, and the save and report code read sensor values
			/// through these fields.
			/// </summary>
			public TransducerSensor objTransducerSensor;
			public CurrentSensor objCurrentSensor;
			public VoltageSensor objVoltageSensor;

			/// <summary>
			/// Typed views of objAnalogueSensor.Application, set by LoadAnalogueChannels.
			/// GetCustomChannelInfo reads the weir, venturi and polynomial values through these
			/// fields rather than through Application.
			/// </summary>
			public RectangularWeir objRectangularWeir;
			public ConstrictedRectangularWeir objConstrictedRectangularWeir;
			public VNotchWeir objVNotchWeir;
			public VenturiChannel objVenturiChannel;
			public LookupTable objLookupTable;
			public PolynomialFormula objPolynomialFormula;
		#endregion
		#region Constructor
		/// <summary>
		/// Default constructor. Sets defaults for all of the member variables.
		/// </summary>
		public PrimeLogChannelConfig() : base()
		{
		}

		/// <summary>
		/// Constructor with the parent/owner set.
		/// </summary>
		/// <param name="a_objPrimeLogConfig">The owner of this object, that contains
		/// the global configuration data.</param>
		public PrimeLogChannelConfig(PrimeLogConfig  a_objPrimeLogConfig) : base(a_objPrimeLogConfig)
		{

		}
		#endregion
		/// <OVERRIDE>
		/// Returns the type of the default channel config object. Usefull for during channel loading
		/// algorithms when creating the channel config objects to avoid having cast to the generic type.
		/// </OVERRIDE>
		public override Type GetLoggingFunctionConfigType()
		{
			return typeof(PrimeLoggingFunctionConfig);
		}

		/// <OVERRIDE>
		/// To save the channel's digital or analogue info to config file.
		/// </OVERRIDE>
		protected override bool SaveChannelXML(XmlElement objLoggerConfigElement)
		{
			//Call the base version first to save the base properties
			bool bResult = base.SaveChannelXML(objLoggerConfigElement);

			//DIGITAL
			if (objDigitalSensor != null)
			{
				// The DigitalSensor element and the application element after it are both appended
				// straight to the channel element as siblings, not nested. LoadDigitalChannels
				// finds them with GetElementsByTagName on that same element.
				XmlElement objChildElement = objLoggerConfigElement.AppendChild(
					XMLDocument.CreateElement("DigitalSensor")) as XmlElement;

				// SensorType is written as a number and read back with GetXMLAttributeInt;
				// SensorConfig is read back as a byte.
				objChildElement.SetAttribute("SensorType", objDigitalSensor.SensorType.ToString());
				objChildElement.SetAttribute("SensorConfig", objDigitalSensor.SensorConfig.ToString());
				// ApplicationInt is written with ToString, giving the enum name that
				// LoadDigitalChannels parses back with Enum.Parse, ignoring case.
				objChildElement.SetAttribute("Application", objDigitalSensor.ApplicationInt.ToString());

				// Only the first non-null application field, in the order flow meter, rain gauge,
				// pump, overflow, is written. A channel with more than one of them set keeps just
				// the first on save.
				if (objFlowMeter != null)
				{
					XmlElement objChildChildElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("FlowMeter")) as XmlElement;

					objChildChildElement.SetAttribute("SensorNumber", objFlowMeter.SensorNumber.ToString());
					objChildChildElement.SetAttribute("FCal", objFlowMeter.FCAL.ToString());
					objChildChildElement.SetAttribute("SampleSeconds", objFlowMeter.SamplePeriod.ToString());
					objChildChildElement.SetAttribute("FlowTotalIndex", objFlowMeter.FlowTotalIndex.ToString());
					objChildChildElement.SetAttribute("LowFlows", objFlowMeter.LowFlows.ToString());
					// M1 and C1 come from the digital sensor's Application, not from the flow
					// meter. They are repeated on each kind of application element, and
					// LoadDigitalChannels reads them back from whichever application element it
					// finds.
					objChildChildElement.SetAttribute("M1", objDigitalSensor.Application.m_usM1.ToString());
					objChildChildElement.SetAttribute("C1", objDigitalSensor.Application.m_usC1.ToString());
				}
				else if (objRainGauge != null)
				{
					XmlElement objChildChildElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("RainGauge")) as XmlElement;

					objChildChildElement.SetAttribute("HeightPerTip", objRainGauge.HeightPerTip.ToString());
					objChildChildElement.SetAttribute("M1", objDigitalSensor.Application.m_usM1.ToString());
					objChildChildElement.SetAttribute("C1", objDigitalSensor.Application.m_usC1.ToString());
				}
				else if (objPump != null)
				{
					XmlElement objChildChildElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("Pump")) as XmlElement;

					// FlowRate is written beside its units name. LoadDigitalChannels converts the
					// value from those units into cubic metres per hour when it reads it back.
					objChildChildElement.SetAttribute("FlowRate", objPump.FlowRate.ToString());
					objChildChildElement.SetAttribute("FlowRateUnits", objPump.FlowRateUnits.ToString());
					objChildChildElement.SetAttribute("ActiveHigh", objPump.ActiveHigh.ToString());
					objChildChildElement.SetAttribute("M1", objDigitalSensor.Application.m_usM1.ToString());
					objChildChildElement.SetAttribute("C1", objDigitalSensor.Application.m_usC1.ToString());
				}
				else if (objOverflowSensor != null)
				{
					XmlElement objChildChildElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("OverflowSensor")) as XmlElement;

					objChildChildElement.SetAttribute("ActiveHigh", objOverflowSensor.ActiveHigh.ToString());
					objChildChildElement.SetAttribute("M1", objDigitalSensor.Application.m_usM1.ToString());
					objChildChildElement.SetAttribute("C1", objDigitalSensor.Application.m_usC1.ToString());
				}
			}
			//ANALOGUE
			else if (objAnalogueSensor != null)
			{
				XmlElement objChildElement = objLoggerConfigElement.AppendChild(
					XMLDocument.CreateElement("AnalogueSensor")) as XmlElement;

				// The analogue sensor type is written as the enum name of Sensor.enType, which
				// LoadAnalogueChannels parses with a case-sensitive Enum.Parse.
				objChildElement.SetAttribute("SensorType", objAnalogueSensor.Sensor.enType.ToString());
				objChildElement.SetAttribute("SensorConfig", objAnalogueSensor.SensorConfig.ToString());
				// Application here is the enum value's name. The application element written
				// further down is chosen by the same value, except for the lookup table, which is
				// chosen by the object's class.
				objChildElement.SetAttribute("Application", objAnalogueSensor.ApplicationInt.ToString());
				objChildElement.SetAttribute("Internal", objAnalogueSensor.SensorInternal.ToString());
				// SensorNumber is what new-style files carry. On load it is mapped back to an
				// index, while files without it fall back to a SensorIndex attribute.
				objChildElement.SetAttribute("SensorNumber", objAnalogueSensor.SensorNumber.ToString());
				objChildElement.SetAttribute("AmpGain", objAnalogueSensor.Sensor.AmpGain.ToString());

				// The sensor element is chosen by the exact runtime type of Sensor, so a subclass
				// of these three types writes no sensor element. Its values are read from the
				// typed field, such as objTransducerSensor, so that field has to refer to the same
				// object; LoadAnalogueChannels sets both together.
				if (objAnalogueSensor.Sensor.GetType() == typeof(TransducerSensor))
				{
					XmlElement objChildChildElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("TransducerSensor")) as XmlElement;

					objChildChildElement.SetAttribute("NonLinearity", objTransducerSensor.NonLinear.ToString());
					objChildChildElement.SetAttribute("Offset", objTransducerSensor.Offset.ToString());
					objChildChildElement.SetAttribute("GroundLevel", objTransducerSensor.GroundLevel.ToString());
					objChildChildElement.SetAttribute("PCal", objTransducerSensor.PCAL.ToString());
					objChildChildElement.SetAttribute("Range", objTransducerSensor.Range.ToString());
				}
				else if (objAnalogueSensor.Sensor.GetType() == typeof(CurrentSensor))
				{
					XmlElement objChildChildElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("CurrentSensor")) as XmlElement;

					objChildChildElement.SetAttribute("CurrentGain", objCurrentSensor.CurrentGain.ToString());
					objChildChildElement.SetAttribute("CurrentImpedance", objCurrentSensor.CurrentImpendence.ToString());
					objChildChildElement.SetAttribute("CurrentOffset", objCurrentSensor.CurrentOffset.ToString());
					objChildChildElement.SetAttribute("MinScale", objCurrentSensor.MinScale.ToString());
					objChildChildElement.SetAttribute("FullScale", objCurrentSensor.FullScale.ToString());
					objChildChildElement.SetAttribute("Offset", objCurrentSensor.Offset.ToString());
					objChildChildElement.SetAttribute("GroundLevel", objCurrentSensor.GroundLevel.ToString());
					objChildChildElement.SetAttribute("PCal", objCurrentSensor.PCAL.ToString());
					objChildChildElement.SetAttribute("Range", objCurrentSensor.Range.ToString());
				}
				else if (objAnalogueSensor.Sensor.GetType() == typeof(VoltageSensor))
				{
					XmlElement objChildChildElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("VoltageSensor")) as XmlElement;

					objChildChildElement.SetAttribute("VoltageGain", objVoltageSensor.VoltGain.ToString());
					objChildChildElement.SetAttribute("VoltageImpedance", objVoltageSensor.VoltImpendance.ToString());
					objChildChildElement.SetAttribute("VoltageOffset", objVoltageSensor.VoltOffset.ToString());
					objChildChildElement.SetAttribute("MinScale", objVoltageSensor.MinScale.ToString());
					objChildChildElement.SetAttribute("FullScale", objVoltageSensor.FullScale.ToString());
					objChildChildElement.SetAttribute("Offset", objVoltageSensor.Offset.ToString());
					objChildChildElement.SetAttribute("GroundLevel", objVoltageSensor.GroundLevel.ToString());
					objChildChildElement.SetAttribute("PCal", objVoltageSensor.PCAL.ToString());
					objChildChildElement.SetAttribute("Range", objVoltageSensor.Range.ToString());
				}

				// Each application check is a separate if on ApplicationInt, and each one casts
				// Application to the matching class. ApplicationInt and the Application object's
				// class must agree for the cast to succeed.
				if (objAnalogueSensor.ApplicationInt == enAnaApp.BasicRectangularWeir)
				{
					XmlElement objApplicationElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("RectangularWeir")) as XmlElement;

					objApplicationElement.SetAttribute("Width", ((RectangularWeir)objAnalogueSensor.Application).Width.ToString());
					objApplicationElement.SetAttribute("CrestHeight", ((RectangularWeir)objAnalogueSensor.Application).CrestHeight.ToString());
					objApplicationElement.SetAttribute("MaxHead", ((RectangularWeir)objAnalogueSensor.Application).MaxHead.ToString());
					objApplicationElement.SetAttribute("MinHead", ((RectangularWeir)objAnalogueSensor.Application).MinHead.ToString());
				}
				if (objAnalogueSensor.ApplicationInt == enAnaApp.ConstrictedRectWeir)
				{
					XmlElement objApplicationElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("ConstrictedRectangularWeir")) as XmlElement;

					objApplicationElement.SetAttribute("ChannelWidth", ((ConstrictedRectangularWeir)objAnalogueSensor.Application).ChannelWidth.ToString());
					objApplicationElement.SetAttribute("NotchWidth", ((ConstrictedRectangularWeir)objAnalogueSensor.Application).NotchWidth.ToString());
					objApplicationElement.SetAttribute("CrestHeight", ((ConstrictedRectangularWeir)objAnalogueSensor.Application).CrestHeight.ToString());
					objApplicationElement.SetAttribute("MaxHead", ((ConstrictedRectangularWeir)objAnalogueSensor.Application).MaxHead.ToString());
					objApplicationElement.SetAttribute("MinHead", ((ConstrictedRectangularWeir)objAnalogueSensor.Application).MinHead.ToString());
				}
				if (objAnalogueSensor.ApplicationInt == enAnaApp.VNotchWeir)
				{
					XmlElement objApplicationElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("VNotchWeir")) as XmlElement;

					objApplicationElement.SetAttribute("ChannelWidth", ((VNotchWeir)objAnalogueSensor.Application).ChannelWidth.ToString());
					objApplicationElement.SetAttribute("NotchAngle", ((VNotchWeir)objAnalogueSensor.Application).NotchAngle.ToString());
					objApplicationElement.SetAttribute("CrestHeight", ((VNotchWeir)objAnalogueSensor.Application).CrestHeight.ToString());
					objApplicationElement.SetAttribute("MaxHead", ((VNotchWeir)objAnalogueSensor.Application).MaxHead.ToString());
					objApplicationElement.SetAttribute("MinHead", ((VNotchWeir)objAnalogueSensor.Application).MinHead.ToString());
				}
				if (objAnalogueSensor.ApplicationInt == enAnaApp.Venturi)
				{
					XmlElement objApplicationElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("VenturiChannel")) as XmlElement;

					objApplicationElement.SetAttribute("ChannelWidth", ((VenturiChannel)objAnalogueSensor.Application).ChannelWidth.ToString());
					objApplicationElement.SetAttribute("CoeffInVel", ((VenturiChannel)objAnalogueSensor.Application).CoeffInVel.ToString());
					objApplicationElement.SetAttribute("CoeffWallFric", ((VenturiChannel)objAnalogueSensor.Application).CoeffWallFric.ToString());
					objApplicationElement.SetAttribute("MaxHead", ((VenturiChannel)objAnalogueSensor.Application).MaxHead.ToString());
					objApplicationElement.SetAttribute("MinHead", ((VenturiChannel)objAnalogueSensor.Application).MinHead.ToString());
				}
				if (objAnalogueSensor.ApplicationInt == enAnaApp.PolynomialFormula)
				{
					XmlElement objApplicationElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("PolynomialFormula")) as XmlElement;

					objApplicationElement.SetAttribute("A", ((PolynomialFormula)objAnalogueSensor.Application).A.ToString());
					objApplicationElement.SetAttribute("B", ((PolynomialFormula)objAnalogueSensor.Application).B.ToString());
					objApplicationElement.SetAttribute("C", ((PolynomialFormula)objAnalogueSensor.Application).C.ToString());
					objApplicationElement.SetAttribute("D", ((PolynomialFormula)objAnalogueSensor.Application).D.ToString());
					// The coefficient N is written under the lower-case name n, which is the name
					// LoadAnalogueChannels reads.
					objApplicationElement.SetAttribute("n", ((PolynomialFormula)objAnalogueSensor.Application).N.ToString());
					objApplicationElement.SetAttribute("MaxHead", ((PolynomialFormula)objAnalogueSensor.Application).MaxHead.ToString());
					objApplicationElement.SetAttribute("MinHead", ((PolynomialFormula)objAnalogueSensor.Application).MinHead.ToString());
				}
				// A lookup table is written as its size and units, then one TableEntry element per
				// entry beside it, as LoadAnalogueChannels reads them. This tests the object, so a
				// setup saved without a table saves again without one.
				if (objAnalogueSensor.Application is LookupTable)
				{
					XmlElement objApplicationElement = objLoggerConfigElement.AppendChild(
						XMLDocument.CreateElement("LookupTable")) as XmlElement;

					objApplicationElement.SetAttribute("Entries", ((LookupTable)objAnalogueSensor.Application).Entries.ToString());
					// Height and flow units are stored as integer codes from
					// GetPrimeLogdataUnitIndex, each looked up for its own logging function.
					objApplicationElement.SetAttribute("HeightUnits", ((LookupTable)objAnalogueSensor.Application).HeightUnits.GetPrimeLogdataUnitIndex(LoggingFunctionEnum.Height).ToString());
					objApplicationElement.SetAttribute("FlowUnits", ((LookupTable)objAnalogueSensor.Application).FlowUnits.GetPrimeLogdataUnitIndex(LoggingFunctionEnum.Flow).ToString());
					// Entries bounds the loop, so a table with Entries of 0 writes only the
					// LookupTable element. With Entries of 3, TableEntry elements with Index 0, 1
					// and 2 are written.
					for (int iEntry = 0; iEntry < ((LookupTable)objAnalogueSensor.Application).Entries; iEntry++)
					{
						XmlElement objEntryElement = objLoggerConfigElement.AppendChild(
							XMLDocument.CreateElement("TableEntry")) as XmlElement;

						objEntryElement.SetAttribute("Index", iEntry.ToString());
						objEntryElement.SetAttribute("Height", ((LookupTable)objAnalogueSensor.Application).Height[iEntry].ToString());
						objEntryElement.SetAttribute("Flow", ((LookupTable)objAnalogueSensor.Application).Flow[iEntry].ToString());
					}
				}
			}

			return bResult;
		}

		/// <OVERRIDE>
		/// Loads custom channel config information for either a Digital or Analogue channel.
		/// </OVERRIDE>
		protected override bool LoadChannelXML(XmlElement objLoggerConfigNode)
		{
			// Any exception from the base load or the ID conversion is logged and turns into
			// false. The two loaders catch and log their own exceptions.
			try
			{
				// Nothing channel-specific is read when the base load fails; the method then
				// returns false.
				if (base.LoadChannelXML(objLoggerConfigNode)) 
				{

				// Files older than version 1.02 hold the channel ID in an old form. It is mapped
				// to an index and back to a current ID, and it is left as it is when
				// OldStyleIDToIndex gives a negative index.
				if (LoggerConfig.ConfigVersion < 1.02)
				{
					int iIndex  = OldStyleIDToIndex(ID);
					if (iIndex >= 0)
					{
						ID = IndexToID(iIndex);
					}
				}

					//2. Load Digital info.
					if (LoadDigitalChannels(objLoggerConfigNode))
						return true;
					//3. Load Analogue info.
					if (LoadAnalogueChannels(objLoggerConfigNode))
						return true;
				}
			}
			catch(System.Exception e)
			{
				CLPrimeLog.LogError(this, e);
			}
			// Reached when the base load fails, when an exception is caught, or when neither a
			// DigitalSensor nor an AnalogueSensor element could be loaded.
			return false;
		}

		/// <OVERRIDE>
		/// In order to get important information to put on the various reports based on
		/// the channel type.
		/// </OVERRIDE>
		public override bool GetCustomChannelInfo(string strMessage, ref ArrayList arData)
		{
			try
			{
				// The base handles the messages it knows first. For a message that matches no case
				// below, its result is returned unchanged.
				bool bResult = base.GetCustomChannelInfo(strMessage, ref arData);

				// Messages match ignoring case, since they are lowered before comparison.
				switch(strMessage.ToLower())
				{
					// These three queries read objDigitalSensor directly. When it is null the
					// access throws, and the catch logs it and returns false.
					case "israingaugeapplication":
						// A rain gauge channel adds true to arData, and any other digital
						// application adds false. The two cases below follow the same pattern.
						bool bIsRainGauge = (objDigitalSensor.ApplicationInt == CmdHostDigitalInfo.enDigApp.RainGauge) ? true : false;
						arData.Add(bIsRainGauge);
						bResult = true;
						break;
					case "isoverflowapplication":
						bool bIsOverflow = (objDigitalSensor.ApplicationInt == CmdHostDigitalInfo.enDigApp.Overflow) ? true : false;
						arData.Add(bIsOverflow);
						bResult = true;
						break;
					case "ispumpapplication":
						bool bIsPump = (objDigitalSensor.ApplicationInt == CmdHostDigitalInfo.enDigApp.Pump) ? true : false;
						arData.Add(bIsPump);
						bResult = true;
						break;
					// Adds label and value strings in pairs to arData for printing: the sensor
					// block first, then the application block. An analogue sensor takes precedence
					// over a digital one. bResult is set true even when neither sensor exists and
					// nothing is added.
					case "getreportcontrols":  //For printing

						if (objAnalogueSensor != null)
						{
							string strUnits = "";
							int iLoggerChannelIndex = DalleRex.CommonData.ChannelConfig.idToIndex (ID);
							object objPrimeLogChannel = (LoggerConfig as PrimeLogConfig) .LoggerObject.LoggChannel [iLoggerChannelIndex] ;
							
							// strUnits is the description of the first logging function's data
							// units. It labels the sensor values and, for pressure sensors, names
							// the target units of the offset conversion.
							strUnits = (LoggingFunctions[0] as LoggingFunctionConfig).DataUnits.Description;
							switch(objAnalogueSensor.Sensor.enType)
							{
								case enAnaSensType.Pressure:
								{
									arData.Add(PrimeLogConfig.resourceManager.GetString("srSensor"));
									arData.Add(PLUtility.Instance.IndexToSensorDeascription(objAnalogueSensor.SensorIndex));

									//Transducer Sensor
									//Calculate the PCal value at 10V
									arData.Add("PCAL :");
									arData.Add(String.Format("{0} mV @ 10V", objAnalogueSensor.Sensor.PCAL.ToString()));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srPressureOffset"));
									// PCAL is scaled on the live sensor object for the offset
									// calculation only, and put back right after it, so the
									// stored calibration is unchanged by the report.
									float fltPCAL = objAnalogueSensor.Sensor.PCAL;
									objAnalogueSensor.Sensor.PCAL *= 100;	//Hardcoded Value
									// The offset's absolute value is rounded to a UInt32, so an
									// offset of -12.6 becomes 13. It is then run through
									// CalAnalogueValue with the scaled PCAL, giving a depth that
									// the next step treats as metres.
									double fltDepthOffset =	objAnalogueSensor.CalAnalogueValue(Convert.ToUInt32(Math.Abs(objTransducerSensor.Offset)), false, false);
									objAnalogueSensor.Sensor.PCAL = fltPCAL;
									//Display in the units that the user has it specified in
									//The offset is calculated in [metres] so needs to convert from that Unit.
									fltDepthOffset = DataUnitsType.ConvertUnits(fltDepthOffset, DalleRex.CommonData.DataUnitsEnum.metres, DataUnitsType.Parse(strUnits));
									arData.Add(String.Format("{0} {1}", fltDepthOffset, strUnits));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srGroundLevel"));
									//Display in the units that the user has it specified in
									arData.Add(String.Format("{0} {1}", objAnalogueSensor.Sensor.GroundLevel.ToString(), strUnits));
									break;
								}
								case enAnaSensType.Current:
								{
									// The current block reads Offset, MinScale and FullScale
									// through a cast of Sensor to CurrentSensor rather than
									// through objCurrentSensor. All three are labelled with
									// strUnits; the voltage block below works the same way with
									// VoltageSensor.
									arData.Add(PrimeLogConfig.resourceManager.GetString("srSensor"));
									arData.Add(PLUtility.Instance.IndexToSensorDeascription(objAnalogueSensor.SensorIndex));

									//Current Sensor Linear
									arData.Add(PrimeLogConfig.resourceManager.GetString("srOffset") + " :");
									//Display in the units that the user has it specified in
									arData.Add(String.Format("{0} {1}", ((CurrentSensor)objAnalogueSensor.Sensor).Offset.ToString(), strUnits));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMinScale") + " :");
									//Display in the units that the user has it specified in
									arData.Add(String.Format("{0} {1}", ((CurrentSensor)objAnalogueSensor.Sensor).MinScale.ToString(), strUnits));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srFullScale") + " :");
									//Display in the units that the user has it specified in
									arData.Add(String.Format("{0} {1}", ((CurrentSensor)objAnalogueSensor.Sensor).FullScale.ToString(), strUnits));
									break;
								}
								case enAnaSensType.Voltage:
								{
									arData.Add(PrimeLogConfig.resourceManager.GetString("srSensor"));
									arData.Add(PLUtility.Instance.IndexToSensorDeascription(objAnalogueSensor.SensorIndex));

									//Voltage Sensor Linear
									arData.Add(PrimeLogConfig.resourceManager.GetString("srOffset") + " :");
									//Display in the units that the user has it specified in
									arData.Add(String.Format("{0} {1}", ((VoltageSensor)objAnalogueSensor.Sensor).Offset.ToString(), strUnits));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMinScale") + " :");
									//Display in the units that the user has it specified in
									arData.Add(String.Format("{0} {1}", ((VoltageSensor)objAnalogueSensor.Sensor).MinScale.ToString(), strUnits));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srFullScale") + " :");
									//Display in the units that the user has it specified in
									arData.Add(String.Format("{0} {1}", ((VoltageSensor)objAnalogueSensor.Sensor).FullScale.ToString(), strUnits));
									break;
								}
							}

							// Application values are labelled with the localised metres string
							// whatever strUnits is. Application values with no case here add
							// nothing.
							switch(objAnalogueSensor.ApplicationInt)
							{
								case enAnaApp.BasicRectangularWeir:
								{
									arData.Add(PrimeLogConfig.resourceManager.GetString("srCrestHeight"));
									arData.Add(String.Format("{0} {1}", objRectangularWeir.CrestHeight.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srWidth"));
									arData.Add(String.Format("{0} {1}", objRectangularWeir.Width.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMinHead"));
									arData.Add(String.Format("{0} {1}", objRectangularWeir.MinHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMaxHead"));
									arData.Add(String.Format("{0} {1}", objRectangularWeir.MaxHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));
									break;
								}
								case enAnaApp.ConstrictedRectWeir:
								{
									arData.Add(PrimeLogConfig.resourceManager.GetString("srCrestHeight"));
									arData.Add(String.Format("{0} {1}", objConstrictedRectangularWeir.CrestHeight.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srChannelWidth"));
									arData.Add(String.Format("{0} {1}", objConstrictedRectangularWeir.ChannelWidth.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMinHead"));
									arData.Add(String.Format("{0} {1}", objConstrictedRectangularWeir.MinHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMaxHead"));
									arData.Add(String.Format("{0} {1}", objConstrictedRectangularWeir.MaxHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srNotchWidth"));
									arData.Add(String.Format("{0} {1}", objConstrictedRectangularWeir.NotchWidth.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));
									break;
								}
								case enAnaApp.VNotchWeir:
								{
									arData.Add(PrimeLogConfig.resourceManager.GetString("srCrestHeight"));
									arData.Add(String.Format("{0} {1}", objVNotchWeir.CrestHeight.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srChannelWidth"));
									arData.Add(String.Format("{0} {1}", objVNotchWeir.ChannelWidth.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMinHead"));
									arData.Add(String.Format("{0} {1}", objVNotchWeir.MinHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMaxHead"));
									arData.Add(String.Format("{0} {1}", objVNotchWeir.MaxHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srNotchAngle"));
									// The notch angle is labelled with the literal text degrees,
									// not a resource string.
									arData.Add(String.Format("{0} {1}", objVNotchWeir.NotchAngle.ToString(), "degrees"));
									break;
								}
								case enAnaApp.Venturi:
								{
									arData.Add(PrimeLogConfig.resourceManager.GetString("srChannelWidth"));
									arData.Add(String.Format("{0} {1}", objVenturiChannel.ChannelWidth.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMinHead"));
									arData.Add(String.Format("{0} {1}", objVenturiChannel.MinHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMaxHead"));
									arData.Add(String.Format("{0} {1}", objVenturiChannel.MaxHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srCoeffInVel"));
									arData.Add(String.Format("{0} {1}", objVenturiChannel.CoeffInVel.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srCoeffWallFric"));
									arData.Add(String.Format("{0} {1}", objVenturiChannel.CoeffWallFric.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));
									break;
								}
								case enAnaApp.PolynomialFormula:
								{
									arData.Add(PrimeLogConfig.resourceManager.GetString("srMinHead"));
									arData.Add(String.Format("{0} {1}", objPolynomialFormula.MinHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									arData.Add(PrimeLogConfig.resourceManager.GetString("srMaxHead"));
									arData.Add(String.Format("{0} {1}", objPolynomialFormula.MaxHead.ToString(), PrimeLogConfig.resourceManager.GetString("srmetres")));

									// The polynomial coefficients are added with fixed labels and
									// no units.
									arData.Add("A : ");
									arData.Add(objPolynomialFormula.A.ToString());

									arData.Add("B : ");
									arData.Add(objPolynomialFormula.B.ToString());

									arData.Add("C : ");
									arData.Add(objPolynomialFormula.C.ToString());

									arData.Add("D : ");
									arData.Add(objPolynomialFormula.D.ToString());

									arData.Add("N : ");
									arData.Add(objPolynomialFormula.N.ToString());
									break;
								}
							}

						}
						else if (objDigitalSensor != null)
						{
							// None adds nothing. Each other case adds the localised application
							// name followed by SensorName, then its own values.
							switch(objDigitalSensor.ApplicationInt)
							{
								case CmdHostDigitalInfo.enDigApp.None:
									break;
								case CmdHostDigitalInfo.enDigApp.FlowMeter:
									{
										arData.Add(PrimeLogConfig.resourceManager.GetString("srFlowMeter"));
										arData.Add(SensorName);

										arData.Add(PrimeLogConfig.resourceManager.GetString("srFCAL"));
										arData.Add(objFlowMeter.FCAL.ToString());

										arData.Add(PrimeLogConfig.resourceManager.GetString("srFlowTotalIndex:"));
										arData.Add(objFlowMeter.FlowTotalIndex.ToString());
										break;
									}
								case CmdHostDigitalInfo.enDigApp.Overflow:
									{
										arData.Add(PrimeLogConfig.resourceManager.GetString("srOverflow"));
										arData.Add(SensorName);
										break;
									}
								case CmdHostDigitalInfo.enDigApp.Pump:
									{
										arData.Add(PrimeLogConfig.resourceManager.GetString("srPump"));
										arData.Add(SensorName);

										arData.Add(PrimeLogConfig.resourceManager.GetString("srActiveHigh"));
										arData.Add(objPump.ActiveHighText);

										arData.Add(PrimeLogConfig.resourceManager.GetString("srFlowRate"));
										// The flow rate is shown with the resource string for
										// cubic metres per hour, the unit LoadDigitalChannels
										// converts it into.
										arData.Add(String.Format("{0} {1}", objPump.FlowRate.ToString(), PrimeLogConfig.resourceManager.GetString("srm^3/h")));
										break;
									}
								case CmdHostDigitalInfo.enDigApp.RainGauge:
									{
										arData.Add(PrimeLogConfig.resourceManager.GetString("srRainGauge"));
										arData.Add(SensorName);

										arData.Add(PrimeLogConfig.resourceManager.GetString("srHeightPerTip"));
										arData.Add(String.Format("{0} {1}", objRainGauge.HeightPerTip.ToString(), PrimeLogConfig.resourceManager.GetString("srmm")));
										break;
									}
							}
						}
						bResult = true;
						break;
				}
				return bResult;
			}
			catch(System.Exception e)
			{
				CLPrimeLog.LogError(this, e);
			}
			// Returns false only after a caught exception has been logged.
			return false;
		}

		#region Load Channel Specific Functions
		/// <summary>
		/// Reads the first DigitalSensor element, then the first application element found among
		/// FlowMeter, RainGauge, Pump and OverflowSensor, checked in that order. Returns false when
		/// there is no DigitalSensor element or on an exception, and true otherwise, even if no
		/// application element exists.
		/// </summary>
		private bool LoadDigitalChannels(XmlElement objLoggerConfigNode)
		{
			try
			{
				XmlNodeList objNodeList;

				// GetElementsByTagName searches all descendants of the channel element, and only
				// the first match of each tag is used.
				XmlNodeList digitalNodeList = objLoggerConfigNode.GetElementsByTagName("DigitalSensor");
				if (digitalNodeList.Count == 0) return false;

				objDigitalSensor = new DigitalSensor();
				objDigitalSensor.SensorType = DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(digitalNodeList[0], "SensorType", "");
				objDigitalSensor.SensorConfig = DalleRex.CommonData.LoggerConfig.GetXMLAttributeByte(digitalNodeList[0], "SensorConfig", "");
				string strApplication = DalleRex.CommonData.LoggerConfig.GetXMLAttributeString(digitalNodeList[0], "Application", "");
				// The application name is parsed ignoring case. An unknown name throws, the catch
				// logs it, and LoadChannelXML then goes on to try the analogue load.
				objDigitalSensor.ApplicationInt = (CmdHostDigitalInfo.enDigApp)Enum.Parse(typeof(CmdHostDigitalInfo.enDigApp), strApplication, true);
				// A new DigitalApplication is created before any branch so that M1 and C1 have an
				// object to go into. When no application element is found, it keeps whatever its
				// constructor sets.
				objDigitalSensor.Application = new DigitalApplication();

				objNodeList = objLoggerConfigNode.GetElementsByTagName("FlowMeter");
				if (objNodeList.Count > 0) //FlowMeter channel
				{
					// New-style files store a sensor number, which SensorNumberToIndex maps to an
					// index; it is called with false here and with true in LoadAnalogueChannels.
					// Older files keep the index itself in the MeterType attribute.
					int iSensorIndex = 0;

					XmlAttribute tstAttr = objNodeList[0].Attributes["SensorNumber"];
					int iSensorNumber = 0;
					if (tstAttr != null) // We are dealing with the new style.
					{
						iSensorNumber = DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(objNodeList[0], "SensorNumber", "");
						iSensorIndex = PLUtility.Instance.SensorNumberToIndex(iSensorNumber, false);
					}
					else // Old style: the sensor index is stored in what's supposed to be a MeterType in the config.
					{
						iSensorIndex = DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(objNodeList[0], "MeterType", "");
					}

					objFlowMeter = new FlowMeter(iSensorIndex,
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0],"FCal",""));
					objFlowMeter.SamplePeriod = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUInt(objNodeList[0],"SampleSeconds","");
					objFlowMeter.FlowTotalIndex = DalleRex.CommonData.LoggerConfig.GetXMLAttributeDouble(objNodeList[0], "FlowTotalIndex", "");
					objFlowMeter.LowFlows = DalleRex.CommonData.LoggerConfig.GetXMLAttributeBoolean(objNodeList[0], "LowFlows", "");
					objDigitalSensor.Application.m_usM1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "M1", "");
					objDigitalSensor.Application.m_usC1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "C1", "");
				}
				else if ((objNodeList =  objLoggerConfigNode.GetElementsByTagName("RainGauge")).Count > 0) //RainGauge channel
				{
					objRainGauge = new RainGauge(
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0],"HeightPerTip",""));
					objDigitalSensor.Application.m_usM1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "M1", "");
					objDigitalSensor.Application.m_usC1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "C1", ""); 
				}
				else if ((objNodeList =  objLoggerConfigNode.GetElementsByTagName("Pump")).Count > 0) //Pump channel
				{
					// The flow rate always ends up in cubic metres per hour. Its source unit is
					// chosen by priority: an explicit FlowRateUnits attribute, otherwise litres
					// per second for files older than 1.05, otherwise cubic metres per hour. A
					// 1.04 file with FlowRate 10 and no FlowRateUnits is read as 10 litres per
					// second before conversion.
					DataUnitsEnum unitType = DataUnitsEnum.cubicMetresPerHour;

					if (this.LoggerConfig.ConfigVersion < 1.05)
					{
						unitType = DataUnitsEnum.litresPerSecond;
					}

					if ((objNodeList[0] as XmlElement).HasAttribute("FlowRateUnits"))
					{
						unitType = DataUnitsType.Parse(DalleRex.CommonData.LoggerConfig.GetXMLAttributeString(objNodeList[0], "FlowRateUnits", ""));
					}

					double dblFlowRate = DataUnitsType.ConvertUnits(DalleRex.CommonData.LoggerConfig.GetXMLAttributeDouble(objNodeList[0], "FlowRate", ""), unitType, DataUnitsEnum.cubicMetresPerHour);

					// The Pump gets the converted rate together with the source unit, which
					// SaveChannelXML writes back out as FlowRateUnits.
					objPump = new Pump((float)dblFlowRate, unitType,
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeBoolean(objNodeList[0],"ActiveHigh",""));
					objDigitalSensor.Application.m_usM1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "M1", "");
					objDigitalSensor.Application.m_usC1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "C1", "");
				}
				else if ((objNodeList =  objLoggerConfigNode.GetElementsByTagName("OverflowSensor")).Count > 0) //OverflowSensor channel
				{
					objOverflowSensor = new OverflowSensor(
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeBoolean(objNodeList[0],"ActiveHigh",""));
					objDigitalSensor.Application.m_usM1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "M1", "");
					objDigitalSensor.Application.m_usC1 = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUShort(objNodeList[0], "C1", "");
				}

				return true;
			}
			catch(System.Exception e)
			{
				CLPrimeLog.LogError(this, e);
			}

			return false;
		}

		/// <summary>
		/// Reads the AnalogueSensor element, then the first sensor element found among
		/// TransducerSensor, CurrentSensor and VoltageSensor. It then reads the first application
		/// element found among RectangularWeir, ConstrictedRectangularWeir, VNotchWeir,
		/// VenturiChannel, LookupTable and PolynomialFormula, each list checked in that order.
		/// Returns false when there is no AnalogueSensor element or on an exception.
		/// </summary>
		private bool LoadAnalogueChannels(XmlElement objLoggerConfigNode)
		{
			try
			{
				XmlNodeList objNodeList;

				XmlNodeList analogueNodeList = objLoggerConfigNode.GetElementsByTagName("AnalogueSensor");
				if (analogueNodeList.Count == 0) return false;

				objAnalogueSensor = new AnalogueSensor();

				// The element holds the enum name written by Save, which may be any alias of the
				// sensor type, so it is parsed back to the value. An unknown name throws, the
				// exception is logged, and the analogue load returns false.
				switch((enAnaSensType)Enum.Parse(typeof(enAnaSensType), DalleRex.CommonData.LoggerConfig.GetXMLAttributeString(analogueNodeList[0], "SensorType", "")))
				{
					// The sensor built here has the right type but only AmpGain set on it. A
					// matching sensor element further down, if present, replaces it with a fully
					// read sensor.
					case enAnaSensType.SENSTYPE_CURRENT:
						objAnalogueSensor.Sensor = new CurrentSensor();
						break;
					case enAnaSensType.SENSTYPE_TRANSDUCER:
						objAnalogueSensor.Sensor = new TransducerSensor();
						break;
					case enAnaSensType.SENSTYPE_VOLTAGE:
						objAnalogueSensor.Sensor = new VoltageSensor();
						break;
					case enAnaSensType.SENSTYPE_NONE:
						objAnalogueSensor.Sensor = new AnalogueSensorType();
						break;
					default:
						break;
				}

				objAnalogueSensor.SensorConfig = DalleRex.CommonData.LoggerConfig.GetXMLAttributeByte(analogueNodeList[0], "SensorConfig", "");
				// Application is parsed ignoring case, unlike SensorType above.
				objAnalogueSensor.ApplicationInt = (enAnaApp)Enum.Parse(
					typeof(enAnaApp), 
					DalleRex.CommonData.LoggerConfig.GetXMLAttributeString(analogueNodeList[0], "Application", ""), 
					true);

				objAnalogueSensor.SensorInternal = DalleRex.CommonData.LoggerConfig.GetXMLAttributeBoolean(analogueNodeList[0], "Internal", "");
				XmlAttribute tstAttr = analogueNodeList[0].Attributes["SensorNumber"];
				int iSensorIndex = 0;
				if (tstAttr != null) // We are dealing with the new style.
				{
					int iSensorNumber = DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(analogueNodeList[0], "SensorNumber", "");
					// Sensor numbers are mapped to an index with true here, against false for flow
					// meters.
					iSensorIndex = PLUtility.Instance.SensorNumberToIndex(iSensorNumber, true);
				}
				else // Must be ratty ol' style, so just get the index as usual.
				{
					iSensorIndex = DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(analogueNodeList[0], "SensorIndex", "");
				}
				objAnalogueSensor.SensorIndex = iSensorIndex;
				// AmpGain is stored on the sensor built above, so that the rebuild below can pass
				// it on to the typed sensor.
				objAnalogueSensor.Sensor.AmpGain = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(analogueNodeList[0], "AmpGain", "");

				if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("TransducerSensor")).Count > 0)
				{
					// The typed sensor is built from the earlier sensor's values and stored in
					// both Sensor and objTransducerSensor, which SaveChannelXML and the report
					// read. The attributes below then overwrite every seeded value except AmpGain.
					if (objAnalogueSensor.Sensor != null)  // Created already in the <AnalogueSensor> block.
						objAnalogueSensor.Sensor = objTransducerSensor = new TransducerSensor(
							objAnalogueSensor.Sensor.PCAL,
							objAnalogueSensor.Sensor.Offset,
							objAnalogueSensor.Sensor.GroundLevel,
							objAnalogueSensor.Sensor.AmpGain,
							objAnalogueSensor.Sensor.Range);
					else
						objAnalogueSensor.Sensor = objTransducerSensor = new TransducerSensor();

					// PressureApplication is set as the application for transducers; any
					// application element read below replaces it.
					objAnalogueSensor.Application = new PressureApplication();
					objTransducerSensor.NonLinear = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "NonLinearity", "");
					objTransducerSensor.Offset = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "Offset", "");
					objTransducerSensor.GroundLevel = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "GroundLevel", "");
					objTransducerSensor.PCAL = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "PCal", "");
					objTransducerSensor.Range = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "Range", "");
				}
				else if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("CurrentSensor")).Count > 0)
				{
					// As for transducers, the earlier sensor's Range, Offset and AmpGain seed the
					// new one. The attributes below replace Range and Offset, so only AmpGain
					// carries over. The voltage branch below works the same way.
					if (objAnalogueSensor.Sensor != null)  // Created already in the <AnalogueSensor> block.
						objAnalogueSensor.Sensor = objCurrentSensor = new CurrentSensor(
							objAnalogueSensor.Sensor.Range,
							objAnalogueSensor.Sensor.Offset,
							objAnalogueSensor.Sensor.AmpGain);
					else
						objAnalogueSensor.Sensor = objCurrentSensor = new CurrentSensor();

					objCurrentSensor.CurrentGain = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUInt(objNodeList[0], "CurrentGain", "");
					objCurrentSensor.CurrentImpendence = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUInt(objNodeList[0], "CurrentImpedance", "");
					objCurrentSensor.CurrentOffset = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUInt(objNodeList[0], "CurrentOffset", "");
					objCurrentSensor.MinScale = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "MinScale", "");
					objCurrentSensor.FullScale = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "FullScale", "");
					objCurrentSensor.Offset = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "Offset", "");
					objCurrentSensor.GroundLevel = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "GroundLevel", "");
					objCurrentSensor.PCAL = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "PCal", "");
					objCurrentSensor.Range = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "Range", "");
				}
				else if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("VoltageSensor")).Count > 0)
				{
					if (objAnalogueSensor.Sensor != null)  // Created already in the <AnalogueSensor> block.
						objAnalogueSensor.Sensor = objVoltageSensor = new VoltageSensor(
							objAnalogueSensor.Sensor.Range,
							objAnalogueSensor.Sensor.Offset,
							objAnalogueSensor.Sensor.AmpGain);
					else
						objAnalogueSensor.Sensor = objVoltageSensor = new VoltageSensor();

					objVoltageSensor.VoltGain = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUInt(objNodeList[0], "VoltageGain", "");
					objVoltageSensor.VoltImpendance = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUInt(objNodeList[0], "VoltageImpedance", "");
					objVoltageSensor.VoltOffset = DalleRex.CommonData.LoggerConfig.GetXMLAttributeUInt(objNodeList[0], "VoltageOffset", "");
					objVoltageSensor.MinScale = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "MinScale", "");
					objVoltageSensor.FullScale = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "FullScale", "");
					objVoltageSensor.Offset = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "Offset", "");
					objVoltageSensor.GroundLevel = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "GroundLevel", "");
					objVoltageSensor.PCAL = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "PCal", "");
					objVoltageSensor.Range = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "Range", "");
				}

				// Constructor arguments are read by attribute name, so their order in the file
				// does not matter. Each application object is also kept in its typed field for the
				// report.
				if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("RectangularWeir")).Count > 0)
				{
					objAnalogueSensor.Application = (objRectangularWeir = new RectangularWeir(
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0],"Width",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"CrestHeight",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MaxHead",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MinHead","")));
				}
				else if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("ConstrictedRectangularWeir")).Count > 0)
				{
					objAnalogueSensor.Application = (objConstrictedRectangularWeir = new ConstrictedRectangularWeir(
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "ChannelWidth", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"NotchWidth",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"CrestHeight",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MaxHead",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MinHead","")));
				}
				else if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("VNotchWeir")).Count > 0)
				{
					objAnalogueSensor.Application = (objVNotchWeir = new VNotchWeir(
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "ChannelWidth", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "NotchAngle", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"CrestHeight",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MaxHead",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MinHead","")));
				}
				else if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("VenturiChannel")).Count > 0)
				{
					// VenturiChannel takes the two coefficients before ChannelWidth.
					objAnalogueSensor.Application = (objVenturiChannel = new VenturiChannel(
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "CoeffInVel", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "CoeffWallFric", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "ChannelWidth", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MaxHead",""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeSingle(objNodeList[0],"MinHead","")));
				}
				else if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("LookupTable")).Count > 0)
				{
					// The size and units come first, then the values of every TableEntry element.
					// The units are looked up from the stored integer codes for height and flow.
					objAnalogueSensor.Application = (objLookupTable = new LookupTable());
					objLookupTable.Entries = DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(objNodeList[0], "Entries", "");
					objLookupTable.HeightUnits = DataUnitsType.FindPrimeLogDataUnit(LoggingFunctionEnum.Height, DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(objNodeList[0], "HeightUnits", ""));
					objLookupTable.FlowUnits = DataUnitsType.FindPrimeLogDataUnit(LoggingFunctionEnum.Flow, DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(objNodeList[0], "FlowUnits", ""));
					// Each TableEntry is stored at its own Index, so entries can appear in any
					// order in the file. The Entries attribute does not limit how many of them are
					// read.
					foreach (XmlNode objEntryNode in objLoggerConfigNode.GetElementsByTagName("TableEntry"))
					{
						objLookupTable.Height[DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(objEntryNode, "Index", "")] = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objEntryNode, "Height", "");
						objLookupTable.Flow[DalleRex.CommonData.LoggerConfig.GetXMLAttributeInt(objEntryNode, "Index", "")] = DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objEntryNode, "Flow", "");
					}
				}
				else if ((objNodeList = objLoggerConfigNode.GetElementsByTagName("PolynomialFormula")).Count > 0)
				{
					// The coefficient N comes from the lower-case attribute n.
					objAnalogueSensor.Application = (objPolynomialFormula = new PolynomialFormula(
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "A", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "B", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "C", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "D", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "n", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "MaxHead", ""),
						DalleRex.CommonData.LoggerConfig.GetXMLAttributeFloat(objNodeList[0], "MinHead", "")));
				}

				// True once the AnalogueSensor element has been read, whether or not a sensor or
				// application element followed it.
				return true;
			}
			catch(System.Exception e)
			{
				CLPrimeLog.LogError(this, e);
				return false;
			}

		}

		#endregion Load Channel Specific Functions

	}

}
