/*
 * Converts settings between a PrimeLog Logger object and the generic logger configuration, and
 * saves the logger-wide extras to XML and loads them back. SetSettings reads a Logger and fills in
 * this config: site fields, the LoggerObject copy of logger-wide settings, and one channel config
 * per available channel with its sensor, application and logging functions. GetSettings works the
 * other way and writes this config back into a caller's Logger. Going to the logger it multiplies
 * PCAL by 100, and SetSettings divides by 100. LoggerObject is the state shared by both
 * conversions and by the XML save and load overrides, which write and read the same attribute
 * names. Both conversion methods catch every exception, log it through CLPrimeLog.LogError and
 * return false.
 */
using System;

namespace DalleRex.PrimeLogUI.Config
{
	/// <summary>
	/// Extends the shared LoggerConfig. SerialNumber, SiteName, Channels, XMLDocument,
	/// ConfigVersion and the GetXMLAttribute helpers used below are inherited, not declared here.
	/// </summary>
	public class PrimeLogConfig : DalleRex.CommonData.LoggerConfig
	{
		/// <summary>
		/// SetSettings writes this into LoggerFamily, so every config built from a logger carries
		/// this family name.
		/// </summary>
		public static string LOGGER_FAMILY = "PrimeLog";
		/// <summary>
		/// Holds the logger-wide settings the base class has no fields for: type, test name, node,
		/// DMA, grid references, dial list and digital outputs. SetSettings and
		/// LoadXMLLoggerConfigSection write it, and GetSettings and SaveXMLLoggerConfigSection read
		/// it. Each instance starts with a fresh Logger.
		/// </summary>
		public DalleRex.PrimeLogControl.Logger LoggerObject = new DalleRex.PrimeLogControl.Logger();
		public static Valmebex.Utilities.ResourceManagerEx resourceManager = new Valmebex.Utilities.ResourceManagerEx("PrimeLogUI.Language",System.Reflection.Assembly.GetExecutingAssembly());
		public PrimeLogConfig()
		{
		}

		/// <summary>
		/// Copies this configuration into the caller's logger, the reverse of SetSettings. The ref
		/// argument is never reassigned; its object is filled in place. Returns true when every
		/// step ran. On an exception it logs and returns false, and whatever was already written to
		/// the logger stays there.
		/// </summary>
		public bool GetSettings(ref DalleRex.PrimeLogControl.Logger a_objLogger)
		{
			// The dial, output and channel loops share i, and it is later reused as the logger
			// channel slot.
			int i=0;
			bool bReturn=false;

			try
			{
				uint lSerialNum=0;
				// TryParse sets lSerialNum to 0 when the text is null, empty or not a valid uint,
				// e.g. "12a" or "-5". A bad serial number therefore becomes 0 instead of an error.
				uint.TryParse(this.SerialNumber, out lSerialNum);
				a_objLogger.SerialNumber = lSerialNum;
				a_objLogger.SiteName = this.SiteName;
				a_objLogger.LoggerType = (DalleRex.PrimeLogControl.enLoggerType)DalleRex.PrimeLogControl.PLUtility.Instance.SensorNameToIndex(this.LoggerDescription);
				a_objLogger.ThisPhoneNumber = this.PhoneNumber;
				a_objLogger.Notes = this.Notes;

				a_objLogger.LoggerType = this.LoggerObject.LoggerType;
				a_objLogger.NewConfig = this.LoggerObject.NewConfig;
				a_objLogger.TestName = this.LoggerObject.TestName;
				a_objLogger.Node = this.LoggerObject.Node;
				a_objLogger.DMA = this.LoggerObject.DMA;
				a_objLogger.GridRefEast = this.LoggerObject.GridRefEast;
				a_objLogger.GridRefNorth = this.LoggerObject.GridRefNorth;

				// Both dial lists use the same index i, and the loop stops at the length of
				// LoggerObject's list, so the caller's array must be at least that long.
				for (i=0; i<this.LoggerObject.PhoneNumbersToDial.Length; i++)
				{
					a_objLogger.PhoneNumbersToDial[i] = this.LoggerObject.PhoneNumbersToDial[i];
				}

				// This loop stops at the length of the caller's output array, the opposite bound
				// to the dial-list loop above. Each index must also exist in
				// LoggerObject.DigOutput.
				for (i=0; i<a_objLogger.DigOutput.Length; i++)
				{
					a_objLogger.DigOutput[i].ActiveHigh = this.LoggerObject.DigOutput[i].ActiveHigh;
					a_objLogger.DigOutput[i].VolumeThreshold = this.LoggerObject.DigOutput[i].VolumeThreshold;
				}				

				// Every channel is marked unavailable first, so only channels that have a digital
				// or analogue sensor in this config end up available. A configured channel with
				// neither sensor stays unavailable but still gets its logging functions below.
				foreach (DalleRex.PrimeLogControl.Channel objChannel in a_objLogger.LoggChannel)
				{
					objChannel.ChannelAvailable = false;
				}

				foreach (PrimeLogChannelConfig objChannelConfig in this.Channels)
				{
					// i now holds the logger channel slot for this config's ID, replacing the loop
					// counter from above.
					i = DalleRex.CommonData.ChannelConfig.idToIndex(objChannelConfig.ID);
					// The digital sensor takes precedence: the analogue branch is reached only
					// when objDigitalSensor is null.
					if (objChannelConfig.objDigitalSensor != null)
					{
						a_objLogger.LoggChannel[i].ChannelAvailable = true;
						a_objLogger.LoggChannel[i].DigSensor.SensorType = objChannelConfig.objDigitalSensor.SensorType;
						a_objLogger.LoggChannel[i].DigSensor.SensorConfig = objChannelConfig.objDigitalSensor.SensorConfig;
						a_objLogger.LoggChannel[i].DigSensor.ApplicationInt = objChannelConfig.objDigitalSensor.ApplicationInt;
						a_objLogger.LoggChannel[i].MeasType = objChannelConfig.LoggingFunction;

						// ChannelNum becomes the position of the config's Description in the
						// ChannelName table. If no entry matches, the loop ends and ChannelNum
						// keeps its previous value.
						for (int lCount=0; lCount < DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName.Length; lCount++)
						{
							if (DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[lCount] == objChannelConfig.Description)
							{
								a_objLogger.LoggChannel[i].ChannelNum = lCount;
								break;
							}
						}

						// The application is chosen by ApplicationInt, while SetSettings chose it
						// by the runtime type of the Application object, so the two must agree for
						// a round trip. Any other value leaves DigSensor.Application as it was.
						if (objChannelConfig.objDigitalSensor.ApplicationInt == DalleRex.PrimeLogComms.CmdHostDigitalInfo.enDigApp.FlowMeter)
						{
							DalleRex.PrimeLogControl.FlowMeter objFlowMeter = objChannelConfig.objFlowMeter;
							// A new FlowMeter is built and filled field by field, so the logger
							// gets its own application object, not the one held by the channel
							// config.
							a_objLogger.LoggChannel[i].DigSensor.Application = new DalleRex.PrimeLogControl.FlowMeter();
							// SetSettings set SensorName from FlowMeterName(SensorNumber); here
							// SensorNameToIndex turns it back into an index.
							a_objLogger.LoggChannel[i].SensorType = DalleRex.PrimeLogControl.PLUtility.Instance.SensorNameToIndex(objChannelConfig.SensorName);
							((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).SensorNumber = objFlowMeter.SensorNumber;
							((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).FCAL = objFlowMeter.FCAL;
							((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).SamplePeriod = objFlowMeter.SamplePeriod;
							((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).FlowTotalIndex = objFlowMeter.FlowTotalIndex;
							((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).LowFlows  = objFlowMeter.LowFlows;
							// m_usC1 and m_usM1 come from the digital sensor's own Application,
							// not from objFlowMeter. After SetSettings both are the same
							// FlowMeter, because SetSettings assigns objFlowMeter as
							// objDigitalSensor.Application.
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1 = objChannelConfig.objDigitalSensor.Application.m_usC1;
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1 = objChannelConfig.objDigitalSensor.Application.m_usM1;
						}
						else if (objChannelConfig.objDigitalSensor.ApplicationInt == DalleRex.PrimeLogComms.CmdHostDigitalInfo.enDigApp.RainGauge)
						{
							DalleRex.PrimeLogControl.RainGauge objRainGauge = objChannelConfig.objRainGauge;
							a_objLogger.LoggChannel[i].DigSensor.Application = new DalleRex.PrimeLogControl.RainGauge();
							((DalleRex.PrimeLogControl.RainGauge)a_objLogger.LoggChannel[i].DigSensor.Application).HeightPerTip = objRainGauge.HeightPerTip;
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1 = objChannelConfig.objDigitalSensor.Application.m_usC1;
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1 = objChannelConfig.objDigitalSensor.Application.m_usM1;
						} 
						else if (objChannelConfig.objDigitalSensor.ApplicationInt == DalleRex.PrimeLogComms.CmdHostDigitalInfo.enDigApp.Pump)
						{
							DalleRex.PrimeLogControl.Pump objPump = objChannelConfig.objPump;
							a_objLogger.LoggChannel[i].DigSensor.Application = new DalleRex.PrimeLogControl.Pump();
							((DalleRex.PrimeLogControl.Pump)a_objLogger.LoggChannel[i].DigSensor.Application).FlowRate = objPump.FlowRate;
							((DalleRex.PrimeLogControl.Pump)a_objLogger.LoggChannel[i].DigSensor.Application).ActiveHigh = objPump.ActiveHigh;
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1 = objChannelConfig.objDigitalSensor.Application.m_usC1;
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1 = objChannelConfig.objDigitalSensor.Application.m_usM1;
						}
						else if (objChannelConfig.objDigitalSensor.ApplicationInt == DalleRex.PrimeLogComms.CmdHostDigitalInfo.enDigApp.Overflow)
						{
							DalleRex.PrimeLogControl.OverflowSensor objOverflowSensor = objChannelConfig.objOverflowSensor;
							a_objLogger.LoggChannel[i].DigSensor.Application = new DalleRex.PrimeLogControl.OverflowSensor();
							((DalleRex.PrimeLogControl.OverflowSensor)a_objLogger.LoggChannel[i].DigSensor.Application).ActiveHigh = objOverflowSensor.ActiveHigh;
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1 = objChannelConfig.objDigitalSensor.Application.m_usC1;
							a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1 = objChannelConfig.objDigitalSensor.Application.m_usM1;
						}

					}
					else if (objChannelConfig.objAnalogueSensor != null)
					{
						a_objLogger.LoggChannel[i].ChannelAvailable = true;
						// SetSensor receives the config sensor's enType, which is the same value
						// the branches below test to pick the concrete sensor class.
						a_objLogger.LoggChannel[i].AnaSensor.SetSensor(objChannelConfig.objAnalogueSensor.Sensor.enType);
						a_objLogger.LoggChannel[i].AnaSensor.SensorConfig = objChannelConfig.objAnalogueSensor.SensorConfig;
						a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt = objChannelConfig.objAnalogueSensor.ApplicationInt;
						a_objLogger.LoggChannel[i].MeasType = objChannelConfig.LoggingFunction;

						// The logger's Application is set to the config's own object here. For the
						// five weir, channel and formula types it is replaced below by a new copy,
						// while any other application type keeps this shared reference.
						a_objLogger.LoggChannel[i].AnaSensor.Application = objChannelConfig.objAnalogueSensor.Application;
						a_objLogger.LoggChannel[i].AnaSensor.SensorInternal = objChannelConfig.objAnalogueSensor.SensorInternal;
						a_objLogger.LoggChannel[i].AnaSensor.SensorIndex = objChannelConfig.objAnalogueSensor.SensorIndex;
						a_objLogger.LoggChannel[i].AnaSensor.Sensor.AmpGain = objChannelConfig.objAnalogueSensor.Sensor.AmpGain;
						
						// Each branch replaces AnaSensor.Sensor with a new object of the matching
						// type. Values set on the previous sensor object carry over only where the
						// branch copies them again.
						if (objChannelConfig.objAnalogueSensor.Sensor.enType == DalleRex.PrimeLogControl.enAnaSensType.Transducer)
						{
							DalleRex.PrimeLogControl.Sensors.TransducerSensor objTransducerSensor = objChannelConfig.objTransducerSensor;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor = new DalleRex.PrimeLogControl.Sensors.TransducerSensor();
							// PCAL is multiplied by 100 on the way to the logger and divided by
							// 100 in SetSettings: a config PCAL of 2 is sent as 200 and read back
							// as 2.
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.PCAL = objTransducerSensor.PCAL * 100;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.GroundLevel = objTransducerSensor.GroundLevel;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.Offset = objTransducerSensor.Offset;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.AmpGain = objTransducerSensor.AmpGain;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.Range = objTransducerSensor.Range;
							((DalleRex.PrimeLogControl.Sensors.TransducerSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).NonLinear = objTransducerSensor.NonLinear;
						}
						else if (objChannelConfig.objAnalogueSensor.Sensor.enType == DalleRex.PrimeLogControl.enAnaSensType.Current)
						{
							DalleRex.PrimeLogControl.Sensors.CurrentSensor objCurrentSensor = objChannelConfig.objCurrentSensor;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor = new DalleRex.PrimeLogControl.Sensors.CurrentSensor();
							((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).CurrentGain = objCurrentSensor.CurrentGain;
							((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).CurrentImpendence = objCurrentSensor.CurrentImpendence;
							((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).CurrentOffset = objCurrentSensor.CurrentOffset;
							((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).MinScale = objCurrentSensor.MinScale;
							((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).FullScale = objCurrentSensor.FullScale;
							// These common fields come from objAnalogueSensor.Sensor, not
							// objCurrentSensor. After SetSettings both are the same object,
							// because SetSettings stores objCurrentSensor as
							// objAnalogueSensor.Sensor.
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.Offset = objChannelConfig.objAnalogueSensor.Sensor.Offset;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.GroundLevel = objChannelConfig.objAnalogueSensor.Sensor.GroundLevel;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.PCAL = objChannelConfig.objAnalogueSensor.Sensor.PCAL * 100;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.Range = objChannelConfig.objAnalogueSensor.Sensor.Range;
						}
							
						else if (objChannelConfig.objAnalogueSensor.Sensor.enType == DalleRex.PrimeLogControl.enAnaSensType.Voltage)
						{
							DalleRex.PrimeLogControl.Sensors.VoltageSensor objVoltageSensor = objChannelConfig.objVoltageSensor;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor = new DalleRex.PrimeLogControl.Sensors.VoltageSensor();
							((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).VoltGain = objVoltageSensor.VoltGain;
							((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).VoltImpendance = objVoltageSensor.VoltImpendance;
							((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).VoltOffset = objVoltageSensor.VoltOffset;
							((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).MinScale = objVoltageSensor.MinScale;
							((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).FullScale = objVoltageSensor.FullScale;
							// As in the current branch, the common fields come from
							// objAnalogueSensor.Sensor, which SetSettings makes the same object as
							// objVoltageSensor. PCAL again gets the factor of 100.
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.Offset = objChannelConfig.objAnalogueSensor.Sensor.Offset;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.GroundLevel = objChannelConfig.objAnalogueSensor.Sensor.GroundLevel;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.PCAL = objChannelConfig.objAnalogueSensor.Sensor.PCAL * 100;
							a_objLogger.LoggChannel[i].AnaSensor.Sensor.Range = objChannelConfig.objAnalogueSensor.Sensor.Range;
						}

						// The application is chosen by ApplicationInt, separately from the sensor
						// type above. Each listed type gets a fresh object, filled from the
						// matching typed field of the channel config.
						if (objChannelConfig.objAnalogueSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.RectangularWeir)
						{
							DalleRex.PrimeLogControl.RectangularWeir objRectangularWeir = objChannelConfig.objRectangularWeir;
							a_objLogger.LoggChannel[i].AnaSensor.Application = new DalleRex.PrimeLogControl.RectangularWeir();
							((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).Width = objRectangularWeir.Width;
							((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).CrestHeight = objRectangularWeir.CrestHeight;
							((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead = objRectangularWeir.MaxHead;
							((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead = objRectangularWeir.MinHead;
						}
						else if (objChannelConfig.objAnalogueSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.ConstrictedRectangularWeir)
						{
							DalleRex.PrimeLogControl.ConstrictedRectangularWeir objConstrictedRectangularWeir = objChannelConfig.objConstrictedRectangularWeir;
							a_objLogger.LoggChannel[i].AnaSensor.Application = new DalleRex.PrimeLogControl.ConstrictedRectangularWeir();
							((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).ChannelWidth = objConstrictedRectangularWeir.ChannelWidth;
							((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).NotchWidth = objConstrictedRectangularWeir.NotchWidth;
							((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).CrestHeight = objConstrictedRectangularWeir.CrestHeight;
							((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead = objConstrictedRectangularWeir.MaxHead;
							((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead = objConstrictedRectangularWeir.MinHead;
						}
						else if (objChannelConfig.objAnalogueSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.VNotchWeir)
						{
							DalleRex.PrimeLogControl.VNotchWeir objVNotchWeir = objChannelConfig.objVNotchWeir;
							a_objLogger.LoggChannel[i].AnaSensor.Application = new DalleRex.PrimeLogControl.VNotchWeir();
							((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).ChannelWidth = objVNotchWeir.ChannelWidth;
							((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).NotchAngle = objVNotchWeir.NotchAngle;
							((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).CrestHeight = objVNotchWeir.CrestHeight;
							((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead = objVNotchWeir.MaxHead;
							((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead = objVNotchWeir.MinHead;
						}
						else if (objChannelConfig.objAnalogueSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.VenturiChannel)
						{
							DalleRex.PrimeLogControl.VenturiChannel objVenturiChannel = objChannelConfig.objVenturiChannel;
							a_objLogger.LoggChannel[i].AnaSensor.Application = new DalleRex.PrimeLogControl.VenturiChannel();
							((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).ChannelWidth = objVenturiChannel.ChannelWidth;
							((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).CoeffInVel = objVenturiChannel.CoeffInVel;
							((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).CoeffWallFric = objVenturiChannel.CoeffWallFric;
							((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead = objVenturiChannel.MaxHead;
							((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead = objVenturiChannel.MinHead;
						}
						else if (objChannelConfig.objAnalogueSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.PolynomialFormula)
						{
							DalleRex.PrimeLogControl.PolynomialFormula objPolynomialFormula = objChannelConfig.objPolynomialFormula;
							a_objLogger.LoggChannel[i].AnaSensor.Application = new DalleRex.PrimeLogControl.PolynomialFormula();
							((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).A = objPolynomialFormula.A;
							((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).B = objPolynomialFormula.B;
							((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).C = objPolynomialFormula.C;
							((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).D = objPolynomialFormula.D;
							((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).N = objPolynomialFormula.N;
							((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead = objPolynomialFormula.MaxHead;
							((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead = objPolynomialFormula.MinHead;
						}
					}

					// Runs for every channel config, whichever sensor branch it took. Each
					// function's LoggerDataObject is placed by reference into the logger's slot,
					// so setting LoggingFunctionType below also changes the object the config
					// holds.
					foreach (PrimeLoggingFunctionConfig objLoggingFunction in objChannelConfig.LoggingFunctions)
					{
						// The slot index is the numeric value of the log function type.
						// SetSettings reads the slots the other way, casting its loop index j to
						// enLogFuncType, so slot order follows that enum.
						int lLoggerDataObjectIndex = (int)PrimeLoggingFunctionConfig.ReadingsTypeToLogFuncType(objLoggingFunction.ReadingsType);

						// A function without a LoggerDataObject leaves the logger's slot
						// untouched.
						if (objLoggingFunction.LoggerDataObject != null)
						{
							a_objLogger.LoggChannel[i].m_objLoggerData[lLoggerDataObjectIndex] = objLoggingFunction.LoggerDataObject;
							// Mirrors the switch in SetSettings: Flow to Flow, Totalizer to Total,
							// Level to FlowRate and SensorReadings to Raw. Any other readings type
							// leaves LoggingFunctionType as the object already had it.
							switch (objLoggingFunction.ReadingsType)
							{
								case DalleRex.CommonData.ReadingsTypeEnum.Flow:
									a_objLogger.LoggChannel[i].m_objLoggerData[lLoggerDataObjectIndex].LoggingFunctionType = DalleRex.PrimeLogControl.enLogFuncType.Flow;
									break;
									
								case DalleRex.CommonData.ReadingsTypeEnum.Totalizer:
									a_objLogger.LoggChannel[i].m_objLoggerData[lLoggerDataObjectIndex].LoggingFunctionType = DalleRex.PrimeLogControl.enLogFuncType.Total;
									break;
									
								case DalleRex.CommonData.ReadingsTypeEnum.Level:
									a_objLogger.LoggChannel[i].m_objLoggerData[lLoggerDataObjectIndex].LoggingFunctionType = DalleRex.PrimeLogControl.enLogFuncType.FlowRate;
									break;
									
								case DalleRex.CommonData.ReadingsTypeEnum.SensorReadings:
									a_objLogger.LoggChannel[i].m_objLoggerData[lLoggerDataObjectIndex].LoggingFunctionType = DalleRex.PrimeLogControl.enLogFuncType.Raw;
									break;
							}
							a_objLogger.LoggChannel[i].m_objLoggerData[lLoggerDataObjectIndex].MeasurementUnits = objLoggingFunction.LoggerDataObject.MeasurementUnits;
							a_objLogger.LoggChannel[i].m_objLoggerData[lLoggerDataObjectIndex].MeasurementInterval = objLoggingFunction.LoggerDataObject.MeasurementInterval;
						}
					}
				}

				// Reached only when no step threw.
				bReturn = true;
			}
			catch(System.Exception exc)
			{
				// Any exception, such as an index outside one of the arrays or a null member, is
				// logged and turned into a false return.
				CLPrimeLog.LogError(this,exc);
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Fills this configuration from a logger object, the reverse of GetSettings. A new channel
		/// config is appended to Channels for each available logger channel, and existing entries
		/// are not removed, so a second call adds a second set. Returns true on success. On an
		/// exception it logs and returns false, and what was already filled in stays.
		/// </summary>
		public bool SetSettings(DalleRex.PrimeLogControl.Logger a_objLogger)
		{
			bool bReturn=false;
			// Reset for every logger data slot; only a digital application can mark a function as
			// derived.
			bool isDerived=false;
			
			try
			{
				int i=0;
				int lChannelIndex=0;

				this.SerialNumber = a_objLogger.SerialNumber.ToString();
				// An empty site name falls back to the serial number, e.g. serial 12345 gives the
				// site name "12345". A null SiteName is not equal to "" and is copied as null.
				if (a_objLogger.SiteName!="")
				{
					this.SiteName = a_objLogger.SiteName;
				}
				else
				{
					this.SiteName = a_objLogger.SerialNumber.ToString();
				}
				this.LoggerFamily = LOGGER_FAMILY;
				// The logger type enum is converted to an integer and looked up as its description
				// string.
				this.LoggerDescription = DalleRex.PrimeLogControl.PLUtility.Instance.IndexToLoggerString(Convert.ToInt32(a_objLogger.LoggerType));
				this.PhoneNumber = a_objLogger.ThisPhoneNumber;
				this.Notes = a_objLogger.Notes;

				// LoggerObject is a public field and may have been set to null, so it is recreated
				// before use.
				if (this.LoggerObject == null)
				{
					this.LoggerObject = new DalleRex.PrimeLogControl.Logger();
				}
				this.LoggerObject.LoggerType = a_objLogger.LoggerType;
				this.LoggerObject.NewConfig = a_objLogger.NewConfig;
				this.LoggerObject.TestName = a_objLogger.TestName;
				this.LoggerObject.Node = a_objLogger.Node;
				this.LoggerObject.DMA = a_objLogger.DMA;
				this.LoggerObject.GridRefEast = a_objLogger.GridRefEast;
				this.LoggerObject.GridRefNorth = a_objLogger.GridRefNorth;

				// The loop stops at the length of the source array, so LoggerObject's dial list
				// must be at least as long.
				for (i=0; i<a_objLogger.PhoneNumbersToDial.Length; i++)
				{
					this.LoggerObject.PhoneNumbersToDial[i] = a_objLogger.PhoneNumbersToDial[i];
				}

				for (i=0; i<a_objLogger.DigOutput.Length; i++)
				{
					// A missing output entry is created on demand before its fields are set.
					if (this.LoggerObject.DigOutput[i] == null)
					{
						this.LoggerObject.DigOutput[i] = new DalleRex.PrimeLogControl.DigitalOutput();
					}
					this.LoggerObject.DigOutput[i].ActiveHigh = a_objLogger.DigOutput[i].ActiveHigh;
					this.LoggerObject.DigOutput[i].VolumeThreshold = a_objLogger.DigOutput[i].VolumeThreshold;
				}

				for (i=0; i<a_objLogger.LoggChannel.Length; i++)
				{
					// Only available channels produce a channel config, so a config's position in
					// Channels need not match the logger channel index i.
					if (a_objLogger.LoggChannel[i].ChannelAvailable == true)
					{
						PrimeLogChannelConfig objChannelConfig = new PrimeLogChannelConfig(this);
						// Add returns the new entry's position, so this.Channels[lChannelIndex]
						// below is the same object as objChannelConfig.
						lChannelIndex = this.Channels.Add(objChannelConfig);
						objChannelConfig.Description = DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[i];
						// The ID comes from the text after the last space in the channel name: a
						// name such as "Channel 3" gives "3", which OldStyleIDToIndex and
						// IndexToID turn into the stored ID. With no space, LastIndexOf returns -1
						// and the whole name is used.
						int locNum = DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[i].LastIndexOf(' ');
						objChannelConfig.ID = DalleRex.CommonData.ChannelConfig.IndexToID(DalleRex.CommonData.ChannelConfig.OldStyleIDToIndex(DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[i].Substring(locNum+1,DalleRex.PrimeLogControl.PLUtility.Instance.ChannelName[i].Length-locNum-1)));
						objChannelConfig.LoggingFunction = a_objLogger.LoggChannel[i].MeasType;
						// DigSensor is tested first, so a channel that has both sensor objects is
						// stored as digital only.
						if (a_objLogger.LoggChannel[i].DigSensor != null)
						{
							// The chained assignment stores the new sensor in the channel config
							// and also keeps a local reference for filling it in.
							DalleRex.PrimeLogControl.Sensors.DigitalSensor objDigitalSensor = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objDigitalSensor = new DalleRex.PrimeLogControl.Sensors.DigitalSensor();
							
							objDigitalSensor.SensorType = a_objLogger.LoggChannel[i].DigSensor.SensorType;
							objDigitalSensor.SensorConfig = a_objLogger.LoggChannel[i].DigSensor.SensorConfig;
							objDigitalSensor.ApplicationInt = a_objLogger.LoggChannel[i].DigSensor.ApplicationInt;
							// The application is chosen by the runtime type of the logger's
							// Application object, while GetSettings chooses it by ApplicationInt,
							// so the two need to agree. An application of any other type leaves
							// the digital sensor without an Application.
							if (a_objLogger.LoggChannel[i].DigSensor.Application is DalleRex.PrimeLogControl.FlowMeter)
							{
								DalleRex.PrimeLogControl.FlowMeter objFlowMeter = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objFlowMeter = new DalleRex.PrimeLogControl.FlowMeter();
								objFlowMeter.SensorNumber = ((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).SensorNumber;
								// The sensor name saved here is what GetSettings later converts
								// back with SensorNameToIndex.
								objChannelConfig.SensorName = DalleRex.PrimeLogControl.PLUtility.Instance.FlowMeterName(objFlowMeter.SensorNumber);
								objFlowMeter.FCAL = ((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).FCAL;
								objFlowMeter.SamplePeriod = ((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).SamplePeriod;
								objFlowMeter.FlowTotalIndex = ((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).FlowTotalIndex;
								objFlowMeter.LowFlows = ((DalleRex.PrimeLogControl.FlowMeter)a_objLogger.LoggChannel[i].DigSensor.Application).LowFlows;
								// The typed config field and the digital sensor's Application are
								// now the same object. GetSettings relies on this when it reads
								// m_usC1 and m_usM1 from the Application.
								objDigitalSensor.Application = objFlowMeter;
								objDigitalSensor.Application.m_usC1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1;
								objDigitalSensor.Application.m_usM1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1;
							}
							else if (a_objLogger.LoggChannel[i].DigSensor.Application is DalleRex.PrimeLogControl.RainGauge)
							{
								DalleRex.PrimeLogControl.RainGauge objRainGauge = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objRainGauge = new DalleRex.PrimeLogControl.RainGauge();
								objRainGauge.HeightPerTip = ((DalleRex.PrimeLogControl.RainGauge)a_objLogger.LoggChannel[i].DigSensor.Application).HeightPerTip;
								objDigitalSensor.Application = objRainGauge;
								objDigitalSensor.Application.m_usC1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1;
								objDigitalSensor.Application.m_usM1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1;
							} 
							else if (a_objLogger.LoggChannel[i].DigSensor.Application is DalleRex.PrimeLogControl.Pump)
							{
								DalleRex.PrimeLogControl.Pump objPump = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objPump = new DalleRex.PrimeLogControl.Pump();
								objPump.FlowRate = ((DalleRex.PrimeLogControl.Pump)a_objLogger.LoggChannel[i].DigSensor.Application).FlowRate;
								objPump.ActiveHigh = ((DalleRex.PrimeLogControl.Pump)a_objLogger.LoggChannel[i].DigSensor.Application).ActiveHigh;
								objDigitalSensor.Application = objPump;
								objDigitalSensor.Application.m_usC1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1;
								objDigitalSensor.Application.m_usM1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1;
							}
							else if (a_objLogger.LoggChannel[i].DigSensor.Application is DalleRex.PrimeLogControl.OverflowSensor)
							{
								DalleRex.PrimeLogControl.OverflowSensor objOverflowSensor = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objOverflowSensor = new DalleRex.PrimeLogControl.OverflowSensor();
								objOverflowSensor.ActiveHigh = ((DalleRex.PrimeLogControl.OverflowSensor)a_objLogger.LoggChannel[i].DigSensor.Application).ActiveHigh;
								objDigitalSensor.Application = objOverflowSensor;
								objDigitalSensor.Application.m_usC1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usC1;
								objDigitalSensor.Application.m_usM1 = a_objLogger.LoggChannel[i].DigSensor.Application.m_usM1;
							}
						}
						else if (a_objLogger.LoggChannel[i].AnaSensor != null)
						{
							// Reached only when DigSensor is null.
							DalleRex.PrimeLogControl.Sensors.AnalogueSensor objAnalogueSensor = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objAnalogueSensor = new DalleRex.PrimeLogControl.Sensors.AnalogueSensor();
							objAnalogueSensor.SetSensor(a_objLogger.LoggChannel[i].AnaSensor.Sensor.enType);
							objAnalogueSensor.SensorConfig = a_objLogger.LoggChannel[i].AnaSensor.SensorConfig;
							// Application holds the logger's own object by reference. The typed
							// copies made below go into the channel config fields and are not
							// assigned back to objAnalogueSensor.Application.
							objAnalogueSensor.Application = a_objLogger.LoggChannel[i].AnaSensor.Application;
							objAnalogueSensor.ApplicationInt = a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt;
							objAnalogueSensor.SensorInternal = a_objLogger.LoggChannel[i].AnaSensor.SensorInternal;
							objAnalogueSensor.SensorIndex = a_objLogger.LoggChannel[i].AnaSensor.SensorIndex;
							objAnalogueSensor.Sensor.AmpGain = a_objLogger.LoggChannel[i].AnaSensor.Sensor.AmpGain;

							// Chosen by runtime type. Each branch also makes the new sensor
							// objAnalogueSensor.Sensor, so GetSettings can read the common fields
							// through either reference.
							if (a_objLogger.LoggChannel[i].AnaSensor.Sensor is DalleRex.PrimeLogControl.Sensors.TransducerSensor)
							{
								DalleRex.PrimeLogControl.Sensors.TransducerSensor objTransducerSensor = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objTransducerSensor = new DalleRex.PrimeLogControl.Sensors.TransducerSensor();
								objAnalogueSensor.Sensor = objTransducerSensor;									
								// Dividing by 100 undoes the factor GetSettings applies: a logger
								// PCAL of 200 becomes 2.
								objTransducerSensor.PCAL = a_objLogger.LoggChannel[i].AnaSensor.Sensor.PCAL / 100;
								objTransducerSensor.GroundLevel = a_objLogger.LoggChannel[i].AnaSensor.Sensor.GroundLevel;
								objTransducerSensor.Offset = a_objLogger.LoggChannel[i].AnaSensor.Sensor.Offset;
								objTransducerSensor.AmpGain = a_objLogger.LoggChannel[i].AnaSensor.Sensor.AmpGain;
								objTransducerSensor.Range = a_objLogger.LoggChannel[i].AnaSensor.Sensor.Range;
								objTransducerSensor.NonLinear = ((DalleRex.PrimeLogControl.Sensors.TransducerSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).NonLinear;
							}
							else if (a_objLogger.LoggChannel[i].AnaSensor.Sensor is DalleRex.PrimeLogControl.Sensors.CurrentSensor)
							{
								DalleRex.PrimeLogControl.Sensors.CurrentSensor objCurrentSensor = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objCurrentSensor = new DalleRex.PrimeLogControl.Sensors.CurrentSensor();
								objAnalogueSensor.Sensor = objCurrentSensor;
								objCurrentSensor.CurrentGain = ((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).CurrentGain;
								objCurrentSensor.CurrentImpendence = ((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).CurrentImpendence;
								objCurrentSensor.CurrentOffset = ((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).CurrentOffset;
								objCurrentSensor.MinScale = ((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).MinScale;
								objCurrentSensor.FullScale = ((DalleRex.PrimeLogControl.Sensors.CurrentSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).FullScale;
								objCurrentSensor.Offset = a_objLogger.LoggChannel[i].AnaSensor.Sensor.Offset;
								objCurrentSensor.GroundLevel = a_objLogger.LoggChannel[i].AnaSensor.Sensor.GroundLevel;
								objCurrentSensor.PCAL = a_objLogger.LoggChannel[i].AnaSensor.Sensor.PCAL / 100;
								objCurrentSensor.Range = a_objLogger.LoggChannel[i].AnaSensor.Sensor.Range;
							}
							
							else if (a_objLogger.LoggChannel[i].AnaSensor.Sensor is DalleRex.PrimeLogControl.Sensors.VoltageSensor)
							{
								DalleRex.PrimeLogControl.Sensors.VoltageSensor objVoltageSensor = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objVoltageSensor = new DalleRex.PrimeLogControl.Sensors.VoltageSensor();
								objAnalogueSensor.Sensor = objVoltageSensor;
								objVoltageSensor.VoltGain = ((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).VoltGain;
								objVoltageSensor.VoltImpendance = ((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).VoltImpendance;
								objVoltageSensor.VoltOffset = ((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).VoltOffset;
								objVoltageSensor.MinScale = ((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).MinScale;
								objVoltageSensor.FullScale = ((DalleRex.PrimeLogControl.Sensors.VoltageSensor)a_objLogger.LoggChannel[i].AnaSensor.Sensor).FullScale;
								objVoltageSensor.Offset = a_objLogger.LoggChannel[i].AnaSensor.Sensor.Offset;
								objVoltageSensor.GroundLevel = a_objLogger.LoggChannel[i].AnaSensor.Sensor.GroundLevel;
								objVoltageSensor.PCAL = a_objLogger.LoggChannel[i].AnaSensor.Sensor.PCAL / 100;
								objVoltageSensor.Range = a_objLogger.LoggChannel[i].AnaSensor.Sensor.Range;
							}

							// NONE and LEVELL_GAIN carry no extra settings, so nothing is copied
							// for them; values not listed are handled the same way.
							if (a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.NONE)
							{
							}
							else if (a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.LEVELL_GAIN)
							{
							}
							else if (a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.RectangularWeir)
							{
								DalleRex.PrimeLogControl.RectangularWeir objRectangularWeir = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objRectangularWeir = new DalleRex.PrimeLogControl.RectangularWeir();
								objRectangularWeir.Width = ((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).Width;
								objRectangularWeir.CrestHeight = ((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).CrestHeight;
								objRectangularWeir.MaxHead = ((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead;
								objRectangularWeir.MinHead = ((DalleRex.PrimeLogControl.RectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead;
							}
							else if (a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.ConstrictedRectangularWeir)
							{
								DalleRex.PrimeLogControl.ConstrictedRectangularWeir objConstrictedRectangularWeir = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objConstrictedRectangularWeir = new DalleRex.PrimeLogControl.ConstrictedRectangularWeir();
								objConstrictedRectangularWeir.ChannelWidth = ((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).ChannelWidth;
								objConstrictedRectangularWeir.NotchWidth = ((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).NotchWidth;
								objConstrictedRectangularWeir.CrestHeight = ((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).CrestHeight;
								objConstrictedRectangularWeir.MaxHead = ((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead;
								objConstrictedRectangularWeir.MinHead = ((DalleRex.PrimeLogControl.ConstrictedRectangularWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead;
							}
							else if (a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.VNotchWeir)
							{
								DalleRex.PrimeLogControl.VNotchWeir objVNotchWeir = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objVNotchWeir = new DalleRex.PrimeLogControl.VNotchWeir();
								objVNotchWeir.ChannelWidth = ((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).ChannelWidth;
								objVNotchWeir.NotchAngle = ((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).NotchAngle;
								objVNotchWeir.CrestHeight = ((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).CrestHeight;
								objVNotchWeir.MaxHead = ((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead;
								objVNotchWeir.MinHead = ((DalleRex.PrimeLogControl.VNotchWeir)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead;
							}
							else if (a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.VenturiChannel)
							{
								DalleRex.PrimeLogControl.VenturiChannel objVenturiChannel = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objVenturiChannel = new DalleRex.PrimeLogControl.VenturiChannel();
								objVenturiChannel.ChannelWidth = ((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).ChannelWidth;
								objVenturiChannel.CoeffInVel = ((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).CoeffInVel;
								objVenturiChannel.CoeffWallFric = ((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).CoeffWallFric;
								objVenturiChannel.MaxHead = ((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead;
								objVenturiChannel.MinHead = ((DalleRex.PrimeLogControl.VenturiChannel)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead;
							}
							else if (a_objLogger.LoggChannel[i].AnaSensor.ApplicationInt == DalleRex.PrimeLogControl.enAnaApp.PolynomialFormula)
							{
								DalleRex.PrimeLogControl.PolynomialFormula objPolynomialFormula = (this.Channels[lChannelIndex] as PrimeLogChannelConfig).objPolynomialFormula = new DalleRex.PrimeLogControl.PolynomialFormula();
								objPolynomialFormula.A = ((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).A;
								objPolynomialFormula.B = ((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).B;
								objPolynomialFormula.C = ((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).C;
								objPolynomialFormula.D = ((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).D;
								objPolynomialFormula.N = ((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).N;
								objPolynomialFormula.MaxHead = ((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).MaxHead;
								objPolynomialFormula.MinHead = ((DalleRex.PrimeLogControl.PolynomialFormula)a_objLogger.LoggChannel[i].AnaSensor.Application).MinHead;
							}

						}

						// Scans every logger data slot, and each slot must be non-null. j is also
						// the log function type, cast in the switch below.
						for (int j=0; j<a_objLogger.LoggChannel[i].m_objLoggerData.Length; j++)
						{
							DalleRex.CommonData.DataUnitsType dataUnits = a_objLogger.LoggChannel[i].m_objLoggerData[j].MeasurementUnits;
							isDerived = false;
							if (a_objLogger.LoggChannel[i].DigSensor != null)
							{
								// Asks the digital application whether this function type is
								// derived, which needs DigSensor.Application to be set.
								isDerived = a_objLogger.LoggChannel[i].DigSensor.Application.Derived(a_objLogger.LoggChannel[i].m_objLoggerData[j].LoggingFunctionType);
							}
							// A slot becomes a logging function when it has units and has either
							// an active logging mode or a derived value. A slot with NONE units is
							// always skipped, and an analogue slot with mode None is skipped
							// because isDerived stays false.
							if ((dataUnits.DataUnitsEnum != DalleRex.CommonData.DataUnitsEnum.NONE) &&
							    ((a_objLogger.LoggChannel[i].m_objLoggerData[j].LoggingMode != DalleRex.PrimeLogControl.enLogFuncMode.None) || isDerived))
							{
								// Channels[Count-1] is the config added for this channel at the
								// top of the loop, since Add puts it last. k is the new function's
								// position in that channel's list.
								int k = (this.Channels[this.Channels.Count-1] as DalleRex.CommonData.ChannelConfig).LoggingFunctions.Add(new PrimeLoggingFunctionConfig(this.Channels[this.Channels.Count-1] as PrimeLogChannelConfig));
								PrimeLoggingFunctionConfig loggingFunctionConfig = (this.Channels[this.Channels.Count-1] as DalleRex.CommonData.ChannelConfig).LoggingFunctions[k] as PrimeLoggingFunctionConfig;
								loggingFunctionConfig.DataUnits = dataUnits;
								// The logger's data object is kept by reference, so later changes
								// to it are visible through the config.
								loggingFunctionConfig.LoggerDataObject = a_objLogger.LoggChannel[i].m_objLoggerData[j];
								// The inverse of the mapping in GetSettings; any other function
								// type leaves ReadingsType at its default.
								switch ((DalleRex.PrimeLogControl.enLogFuncType)j)
								{										
									case DalleRex.PrimeLogControl.enLogFuncType.Flow:
										loggingFunctionConfig.ReadingsType = DalleRex.CommonData.ReadingsTypeEnum.Flow;
										break;
									
									case DalleRex.PrimeLogControl.enLogFuncType.Total:
										loggingFunctionConfig.ReadingsType = DalleRex.CommonData.ReadingsTypeEnum.Totalizer;
										break;
									
									case DalleRex.PrimeLogControl.enLogFuncType.FlowRate:
										loggingFunctionConfig.ReadingsType = DalleRex.CommonData.ReadingsTypeEnum.Level;
										break;
									
									case DalleRex.PrimeLogControl.enLogFuncType.Raw:
										loggingFunctionConfig.ReadingsType = DalleRex.CommonData.ReadingsTypeEnum.SensorReadings;
										break;
								}
								loggingFunctionConfig.LoggerDataObject.MeasurementInterval = a_objLogger.LoggChannel[i].m_objLoggerData[j].MeasurementInterval;
								// The value from IndexToMeasInt is truncated to int and used as a
								// number of seconds: a value of 900 gives a DataInterval of 15
								// minutes.
								loggingFunctionConfig.DataInterval =  new TimeSpan(0, 0, 0, (int)DalleRex.PrimeLogControl.PLUtility.Instance.IndexToMeasInt(loggingFunctionConfig.LoggerDataObject.MeasurementInterval));
							}
						}
					}
				}

				bReturn = true;
			}
			catch(System.Exception exc)
			{
				CLPrimeLog.LogError(this,exc);
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Reports PrimeLogChannelConfig as the channel config type for this logger family.
		/// </summary>
		public override Type GetChannelConfigType()
		{
			return typeof(PrimeLogChannelConfig);
		}

		/// <summary>
		/// Writes LoggerObject's fields as attributes after the base attributes, plus an Outputs
		/// element with one Output child per digital output. Nothing is added when LoggerObject is
		/// null.
		/// </summary>
		protected override void SaveXMLLoggerConfigSection(System.Xml.XmlElement objLoggerConfigElement)
		{
			base.SaveXMLLoggerConfigSection(objLoggerConfigElement);
			int i=0;            

			if (this.LoggerObject != null)
			{
				objLoggerConfigElement.SetAttribute("LoggerType",this.LoggerObject.LoggerType.ToString());
				// NewConfig is stored under the name PrimeWareConfig, and
				// LoadXMLLoggerConfigSection reads the same name back.
				objLoggerConfigElement.SetAttribute("PrimeWareConfig",this.LoggerObject.NewConfig.ToString());
				objLoggerConfigElement.SetAttribute("Testname",this.LoggerObject.TestName.ToString());
				objLoggerConfigElement.SetAttribute("Node",this.LoggerObject.Node.ToString());
				objLoggerConfigElement.SetAttribute("DMA",this.LoggerObject.DMA.ToString());
				objLoggerConfigElement.SetAttribute("GridRefEast",this.LoggerObject.GridRefEast.ToString());
				objLoggerConfigElement.SetAttribute("GridRefNorth",this.LoggerObject.GridRefNorth.ToString());

				for (i=0; i<this.LoggerObject.PhoneNumbersToDial.Length; i++)
				{
					// Dial numbers become the attributes PhoneNumberToDial0, PhoneNumberToDial1
					// and so on, numbered from zero.
					objLoggerConfigElement.SetAttribute(string.Format("{0}{1}","PhoneNumberToDial",i),this.LoggerObject.PhoneNumbersToDial[i].ToString());
				}

				System.Xml.XmlElement outputsElement = objLoggerConfigElement.AppendChild(this.XMLDocument.CreateElement("Outputs")) as System.Xml.XmlElement;
				for (i=0; i<this.LoggerObject.DigOutput.Length; i++)
				{
					System.Xml.XmlElement outputElement = outputsElement.AppendChild(this.XMLDocument.CreateElement("Output")) as System.Xml.XmlElement;
					// Output indexes are written one-based, e.g. DigOutput[0] gets Index 1. The
					// loader subtracts one for config versions 1.03 and later.
					outputElement.SetAttribute("Index",(i+1).ToString());
					outputElement.SetAttribute("ActiveHigh",this.LoggerObject.DigOutput[i].ActiveHigh.ToString());
					outputElement.SetAttribute("VolThres",this.LoggerObject.DigOutput[i].VolumeThreshold.ToString());
				}				
			}
		}

		/// <summary>
		/// Runs once saving has finished. It works on the whole XMLDocument, not only
		/// objLoggerConfigElement, so Output elements anywhere in the document can be removed.
		/// </summary>
		protected override void SaveXMLLoggerConfigFinished(System.Xml.XmlElement objLoggerConfigElement)
		{
			// remove output elements that are not assigned to a channel
			System.Xml.XmlElement outputsElement = this.XMLDocument.DocumentElement.GetElementsByTagName("Outputs")[0] as System.Xml.XmlElement;
			// GetElementsByTagName returns a live list, so matches are first gathered into
			// outputsToRemove and removed afterwards. Removing them inside the first loop would
			// change the list while it is being enumerated.
			System.Xml.XmlNodeList outputList = this.XMLDocument.DocumentElement.GetElementsByTagName("Output");
			System.Collections.ArrayList outputsToRemove = new System.Collections.ArrayList(); 
			foreach (System.Xml.XmlElement disconnectedOutputNode in outputList)
			{
				if (!disconnectedOutputNode.HasAttribute("Channel"))
				{
					outputsToRemove.Add(disconnectedOutputNode);
				}
			}
			foreach (System.Xml.XmlElement outputToRemoveNode in outputsToRemove)
			{
				// Each Output removed here must be a child of the first Outputs element in the
				// document, since RemoveChild is called on that element.
				outputsElement.RemoveChild(outputToRemoveNode);
			} 
		}

		/// <summary>
		/// Reads back what SaveXMLLoggerConfigSection wrote, using the same attribute names, after
		/// the base class has loaded its own section.
		/// </summary>
		protected override void LoadXMLLoggerConfigSection(System.Xml.XmlElement objLoggerConfigNode)
		{
			base.LoadXMLLoggerConfigSection(objLoggerConfigNode);
			int i=0;

			// Parsed case-insensitively. A missing attribute gives "", for which Enum.Parse
			// throws, and this method does not catch the exception.
			this.LoggerObject.LoggerType = (DalleRex.PrimeLogControl.enLoggerType)Enum.Parse(typeof(DalleRex.PrimeLogControl.enLoggerType), GetXMLAttributeString(objLoggerConfigNode,"LoggerType",""), true);
			this.LoggerObject.NewConfig = GetXMLAttributeBoolean(objLoggerConfigNode,"PrimeWareConfig","");
			this.LoggerObject.TestName = GetXMLAttributeString(objLoggerConfigNode,"Testname","");
			this.LoggerObject.Node = GetXMLAttributeString(objLoggerConfigNode,"Node","");
			this.LoggerObject.DMA = GetXMLAttributeString(objLoggerConfigNode,"DMA","");
			this.LoggerObject.GridRefEast = GetXMLAttributeString(objLoggerConfigNode,"GridRefEast","");
			this.LoggerObject.GridRefNorth = GetXMLAttributeString(objLoggerConfigNode,"GridRefNorth","");

			// Reads PhoneNumberToDial0 upward, one attribute per entry in LoggerObject's dial
			// list.
			for (i=0; i<this.LoggerObject.PhoneNumbersToDial.Length; i++)
			{
				this.LoggerObject.PhoneNumbersToDial[i] = GetXMLAttributeString(objLoggerConfigNode,string.Format("{0}{1}","PhoneNumberToDial",i),"");
			}

			// Searches all descendant Output elements of this node. Outputs removed at save time
			// are absent, so their DigOutput entries keep their current values.
			foreach (System.Xml.XmlElement outputNode in objLoggerConfigNode.GetElementsByTagName("Output"))
			{
				i = GetXMLAttributeInt(outputNode,"Index","");
				// Config version 1.03 and later stores one-based indexes, so Index 1 maps to
				// DigOutput[0]. For a lower version the index is used as stored, so Index 1 maps
				// to DigOutput[1].
				if (this.ConfigVersion >= 1.03)
				{
					i--;
				}
				this.LoggerObject.DigOutput[i].ActiveHigh = GetXMLAttributeBoolean(outputNode,"ActiveHigh","");
				this.LoggerObject.DigOutput[i].VolumeThreshold = GetXMLAttributeUInt(outputNode,"VolThres","");
			}
		}
	}
}
