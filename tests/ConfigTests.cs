/*
 * Tests that a logger's settings survive the trip through PrimeLogConfig and its XML. MakeLogger
 * builds one fixture logger, and SetupOf turns any logger into a current-format XML setup. Most
 * tests load that document into a fresh PrimeLogConfig, read it back into a new Logger with
 * GetSettings, and compare field values. Two tests also compare the regenerated XML text with the
 * first document, so a field that is written but not read back, or is written twice, shows up as a
 * difference. Other tests cover report queries on the loaded config objects, grouping of an event
 * log into EventData, and loading of the older PWPLCML format from a temp file through XMLConfig.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using DalleRex.PrimeLogUI;
using DalleRex.PrimeLogUI.Config;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class ConfigTests
    {
        /// <summary>A logger with channels Digital 1, Digital 2 and Analogue 3: a flow meter on Digital 1 with an alarm event on output 2 (its event slot), a transducer
        /// with a rectangular weir on Analogue 3.</summary>
        internal static Logger MakeLogger()
        {
            Logger objLogger = new Logger();
            // The logger type is set before any channel or output is touched. The later checks,
            // that channel 1 comes back available and channel 3 does not, rest on this type.
            objLogger.SetLoggerType(enLoggerType.Prime2_PnA_2_PlsOnModem);
            objLogger.SerialNumber = 4711;
            objLogger.SiteName = "Mill Lane";
            objLogger.ThisPhoneNumber = "01234 567890";
            objLogger.Notes = "by the bridge";
            objLogger.DMA = "DMA 7";
            // Slot 1 is set rather than slot 0, so the read-back of PhoneNumbersToDial[1] only
            // passes if the slot index is kept.
            objLogger.PhoneNumbersToDial[1] = "0800 111";
            objLogger.DigOutput[1].ActiveHigh = true;
            objLogger.DigOutput[1].VolumeThreshold = 50;

            Channel objDigital = objLogger.LoggChannel[0];
            // SetApplication replaces DigSensor.Application with a FlowMeter, so the cast on the
            // next line is only valid after this call.
            objDigital.SetApplication((int)CmdHostDigitalInfo.enDigApp.FlowMeter);
            FlowMeter objMeter = (FlowMeter)objDigital.DigSensor.Application;
            objMeter.SensorNumber = 7;
            objMeter.FCAL = 2.5f;
            objMeter.m_usM1 = 10;
            // Logging functions are picked by their enLogFuncType value used as an index into
            // m_objLoggerData.
            LoggerData objFlow = objDigital.m_objLoggerData[(int)enLogFuncType.Flow];
            objFlow.LoggingMode = enLogFuncMode.Cyclic;
            objFlow.MeasurementInterval = 9;   // 5 min
            // The unit is looked up from the function's own measurement type with index 1. The
            // round-trip test looks it up the same way and compares only the DataUnitsEnum.
            objFlow.MeasurementUnits = DataUnitsType.FindPrimeLogDataUnit(objFlow.MeasurementType, 1);
            // Event slot 2 drives output 1, the output configured as active high with a volume
            // threshold above. The report test later shows this Output of 1 as "2".
            objFlow.mEvent[2].EventType = enEventType.EventGreaterThan;
            objFlow.mEvent[2].HighThreshold = 12.5f;
            objFlow.mEvent[2].Output = 1;
            objFlow.mEvent[2].Alarm = 1;

            Channel objAnalogue = objLogger.LoggChannel[2];
            // The sensor kind is set before the application. Offset and PCAL are then set through
            // AnaSensor.Sensor, which is the transducer this call installed.
            objAnalogue.AnaSensor.SetSensor(enAnaSensType.SENSTYPE_TRANSDUCER);
            objAnalogue.SetApplication((int)enAnaApp.RectangularWeir);
            // The measurement type is set after the application, and the RectangularWeir cast
            // below depends on SetApplication having run.
            objAnalogue.SetMeasType(LoggingFunctionEnum.Flow);
            RectangularWeir objWeir = (RectangularWeir)objAnalogue.AnaSensor.Application;
            objWeir.Width = 1.5f;
            objWeir.CrestHeight = 0.25f;
            objWeir.MaxHead = 0.8f;
            objAnalogue.AnaSensor.Sensor.Offset = 3;
            objAnalogue.AnaSensor.Sensor.PCAL = 200;
            LoggerData objLevel = objAnalogue.m_objLoggerData[(int)enLogFuncType.Primary];
            objLevel.LoggingMode = enLogFuncMode.StopWhenFull;
            objLevel.MeasurementInterval = 11;  // 15 min
            return objLogger;
        }

        /// <summary>
        /// The success of SetSettings is asserted here, so a failed conversion stops the test at
        /// this point rather than at a later comparison. The same helper builds setup documents for
        /// DatabaseTests.
        /// </summary>
        internal static XmlDocument SetupOf(Logger a_objLogger)
        {
            PrimeLogConfig objConfig = new PrimeLogConfig();
            Assert.True(objConfig.SetSettings(a_objLogger));
            return objConfig.CreateXmlDoc();
        }

        [Fact]
        public void LoggerSetup_ThroughConfigAndXml_ComesBackTheSame()
        {
            Logger objLogger = MakeLogger();
            XmlDocument objDoc = SetupOf(objLogger);

            // A new PrimeLogConfig is used, so nothing held by the one inside SetupOf can reach
            // the logger read back.
            PrimeLogConfig objLoaded = new PrimeLogConfig();
            objLoaded.LoadXMLData(objDoc);
            Logger objBack = new Logger();
            // GetSettings fills the empty Logger passed by ref and reports success.
            Assert.True(objLoaded.GetSettings(ref objBack));

            Assert.Equal(4711u, objBack.SerialNumber);
            Assert.Equal("Mill Lane", objBack.SiteName);
            Assert.Equal(enLoggerType.Prime2_PnA_2_PlsOnModem, objBack.LoggerType);
            Assert.Equal("0800 111", objBack.PhoneNumbersToDial[1]);
            Assert.True(objBack.DigOutput[1].ActiveHigh);
            Assert.Equal(50u, objBack.DigOutput[1].VolumeThreshold);
            FlowMeter objMeter = Assert.IsType<FlowMeter>(objBack.LoggChannel[0].DigSensor.Application);
            Assert.Equal(2.5f, objMeter.FCAL);
            Assert.Equal(10, objMeter.m_usM1);
            LoggerData objFlow = objBack.LoggChannel[0].m_objLoggerData[(int)enLogFuncType.Flow];
            Assert.Equal(enLogFuncMode.Cyclic, objFlow.LoggingMode);
            Assert.Equal(9, objFlow.MeasurementInterval);
            // The DataUnitsEnum values are compared, not the unit objects themselves.
            Assert.Equal(DataUnitsType.FindPrimeLogDataUnit(objFlow.MeasurementType, 1).DataUnitsEnum, objFlow.MeasurementUnits.DataUnitsEnum);
            Assert.Equal(enEventType.EventGreaterThan, objFlow.mEvent[2].EventType);
            Assert.Equal(12.5f, objFlow.mEvent[2].HighThreshold);
            Assert.Equal(1, objFlow.mEvent[2].Output);
            Assert.Equal(1, objFlow.mEvent[2].Alarm);
            RectangularWeir objWeir = Assert.IsType<RectangularWeir>(objBack.LoggChannel[2].AnaSensor.Application);
            Assert.Equal(1.5f, objWeir.Width);
            Assert.Equal(200f, objBack.LoggChannel[2].AnaSensor.Sensor.PCAL);
            Assert.Equal(11, objBack.LoggChannel[2].m_objLoggerData[0].MeasurementInterval);
            // Channel 1 is never touched by MakeLogger, yet it must come back available, while
            // channel 3 must come back unavailable.
            Assert.True(objBack.LoggChannel[1].ChannelAvailable);
            Assert.False(objBack.LoggChannel[3].ChannelAvailable);

            // and the whole setup written again from the logger read back is the one written first
            Assert.Equal(objDoc.OuterXml, SetupOf(objBack).OuterXml);
        }

        [Fact]
        public void AnalogueChannel_ReloadsItsSensorKindAndVenturiDimensions()
        {
            Logger objLogger = MakeLogger();
            Channel objAnalogue = objLogger.LoggChannel[2];
            // The transducer from MakeLogger is swapped for a 4–20 mA sensor. The read-back must
            // produce a CurrentSensor, not keep the transducer.
            objAnalogue.AnaSensor.SetSensor(enAnaSensType.mA_4_20);
            objAnalogue.SetApplication((int)enAnaApp.Venturi);
            VenturiChannel objFlume = (VenturiChannel)objAnalogue.AnaSensor.Application;
            objFlume.ChannelWidth = 2f;
            objFlume.CoeffInVel = 0.9f;
            objFlume.CoeffWallFric = 0.95f;

            PrimeLogConfig objLoaded = new PrimeLogConfig();
            objLoaded.LoadXMLData(SetupOf(objLogger));
            Logger objBack = new Logger();
            Assert.True(objLoaded.GetSettings(ref objBack));

            Assert.IsType<CurrentSensor>(objBack.LoggChannel[2].AnaSensor.Sensor);
            VenturiChannel objBackFlume = Assert.IsType<VenturiChannel>(objBack.LoggChannel[2].AnaSensor.Application);
            // The three dimensions are compared as one array, so a single assert covers width and
            // both coefficients.
            Assert.Equal(new[] { 2f, 0.9f, 0.95f }, new[] { objBackFlume.ChannelWidth, objBackFlume.CoeffInVel, objBackFlume.CoeffWallFric });
        }

        [Fact]
        public void LoadedSetup_AnswersReportAndApplicationQueries()
        {
            PrimeLogConfig objConfig = new PrimeLogConfig();
            XmlDocument objDoc = SetupOf(MakeLogger());
            objConfig.LoadXMLData(objDoc);
            // Channels are found by their letter ID. Index 0 (the flow meter) is "A" and index 2
            // (the weir) is "C".
            ChannelConfig objMeterChannel = objConfig.Channels.Cast<ChannelConfig>().First(c => c.ID == "A");
            ChannelConfig objWeirChannel = objConfig.Channels.Cast<ChannelConfig>().First(c => c.ID == "C");
            Assert.Single(objWeirChannel.LoggingFunctions.Cast<object>());   // only the level it logs, after a digital channel

            ArrayList arData = new ArrayList();
            // GetCustomChannelInfo answers a named query by filling the ArrayList and returns true
            // when the query is known. A flow meter answers with the single value false.
            Assert.True(objMeterChannel.GetCustomChannelInfo("IsRainGaugeApplication", ref arData));
            Assert.Equal(new object[] { false }, arData.ToArray());

            arData = new ArrayList();
            // The report controls come back as one flat list in which each value follows its
            // label, so the value is read at IndexOf(label) + 1. A missing label gives -1 + 1,
            // which reads element 0 and fails on the value.
            Assert.True(objMeterChannel.GetCustomChannelInfo("getreportcontrols", ref arData));
            Assert.Contains("Electromagnetic meter", arData.Cast<object>());
            // FCAL 2.5f from MakeLogger is reported as the text "2.5".
            Assert.Equal("2.5", arData[arData.IndexOf("FCAL :") + 1]);

            arData = new ArrayList();
            Assert.True(objWeirChannel.GetCustomChannelInfo("getreportcontrols", ref arData));
            // The weir's report value carries its unit: CrestHeight 0.25f appears as "0.25 m".
            Assert.Equal("0.25 m", arData[arData.IndexOf("Crest height :") + 1]);

            // The meter channel's first logging function is its flow function.
            LoggingFunctionConfig objFlow = (LoggingFunctionConfig)objMeterChannel.LoggingFunctions[0];
            arData = new ArrayList();
            Assert.True(objFlow.GetCustomLoggingFunctionInfo("getreportcontrols", ref arData));
            Assert.Equal("Cyclic", arData[arData.IndexOf("Logging method :") + 1]);

            // Only one event was configured, slot 2 in MakeLogger, so it is the first entry in
            // Events.
            EventConfig objEvent = (EventConfig)objFlow.Events[0];
            arData = new ArrayList();
            Assert.True(objEvent.GetCustomEventInfo("getreportcontrols", ref arData));
            Assert.Equal("2", arData[arData.IndexOf("Output index :") + 1]);

            // and after the report the setup is written again as it was read: the same calibration, each event once
            Assert.Equal(objDoc.OuterXml, objConfig.CreateXmlDoc().OuterXml);
        }

        [Fact]
        public void LookupTableChannel_ReloadsItsEntriesAndUnits()
        {
            Logger objLogger = MakeLogger();
            // Only the application changes here. The sensor stays the transducer set by
            // MakeLogger.
            objLogger.LoggChannel[2].SetApplication((int)enAnaApp.LookUp);
            LookupTable objTable = (LookupTable)objLogger.LoggChannel[2].AnaSensor.Application;
            objTable.Entries = 3;
            objTable.FlowUnits = DataUnitsType.FindPrimeLogDataUnit(LoggingFunctionEnum.Flow, 1);
            // CopyTo writes into the table's existing arrays from index 0, so Height and Flow must
            // already hold at least three elements.
            new[] { 0.1f, 0.25f, 0.5f }.CopyTo(objTable.Height, 0);
            new[] { 2f, 7.5f, 20f }.CopyTo(objTable.Flow, 0);

            PrimeLogConfig objLoaded = new PrimeLogConfig();
            objLoaded.LoadXMLData(SetupOf(objLogger));
            Logger objBack = new Logger();
            Assert.True(objLoaded.GetSettings(ref objBack));

            LookupTable objBackTable = Assert.IsType<LookupTable>(objBack.LoggChannel[2].AnaSensor.Application);
            Assert.Equal(3, objBackTable.Entries);
            // Only the first Entries values are compared. Whatever the arrays hold beyond them is
            // not checked.
            Assert.Equal(new[] { 0.1f, 0.25f, 0.5f }, objBackTable.Height.Take(3));
            Assert.Equal(new[] { 2f, 7.5f, 20f }, objBackTable.Flow.Take(3));
            Assert.Equal(objTable.FlowUnits.DataUnitsEnum, objBackTable.FlowUnits.DataUnitsEnum);
        }

        [Fact]
        public void EventLog_BecomesOneEventDataWithABlockPerChannel()
        {
            Logger objLogger = new Logger();
            objLogger.SetLoggerType(enLoggerType.Prime2_PnA_2_PlsOnModem);
            objLogger.SerialNumber = 815;
            // A pump on channel 0 gives the event data a Pump block for that channel.
            objLogger.LoggChannel[0].SetApplication((int)CmdHostDigitalInfo.enDigApp.Pump);
            ((Pump)objLogger.LoggChannel[0].DigSensor.Application).FlowRate = 12.5f;
            // The threshold is set on the Primary function's event 0 and the alarm on the
            // LOGFUNC_READING function's event 0. The threshold entry checked below reports both,
            // a ThresholdValue of 3.5 and Alarmed.
            objLogger.LoggChannel[2].m_objLoggerData[(int)enLogFuncType.Primary].mEvent[0].HighThreshold = 3.5f;
            objLogger.LoggChannel[2].m_objLoggerData[(int)enLogFuncType.LOGFUNC_READING].mEvent[0].Alarm = 1;
            // A fixed base time is used, and the entries fall at +0, +5 and +9 minutes from it.
            DateTime dtTime = new DateTime(2024, 5, 1, 8, 0, 0);
            ArrayList arLog = objLogger.EventLog.EventLogEntries;
            // The third argument is the channel index, as the expected channel "C" for the entry
            // on 2 shows. The two change-of-state entries on channel 0 carry states 1 and then 0.
            arLog.Add(new EventLogEntry(EventType.ChangeOfStateEvent, 1, 0, dtTime));
            arLog.Add(new EventLogEntry(EventType.ThresholdEvent, (int)ThresholdEventState.ThresholdHighEvent, 2, dtTime.AddMinutes(5)) { m_dblValue = 4.2 });
            arLog.Add(new EventLogEntry(EventType.ChangeOfStateEvent, 0, 0, dtTime.AddMinutes(9)));

            // GetEventData groups the log entries by channel into EventData objects for the
            // logger.
            ArrayList arEventData = PrimeLogEventConfig.GetEventData(objLogger.EventLog, objLogger);

            EventData objData = Assert.IsType<EventData>(Assert.Single(arEventData));
            Assert.Equal("815", objData.SiteName);   // no site name: the serial number
            // There are two blocks: one for the pump on channel 0 and one for the threshold entry
            // on channel 2.
            Assert.Equal(2, objData.EventDataBlocks.Count);
            EventDataBlock objPump = objData.EventDataBlocks.Cast<EventDataBlock>().Single(b => b.BlockType == EventDataBlockTypes.Pump);
            // The pump's FlowRate of 12.5f is written with two decimals, "12.50".
            Assert.Equal("12.50", objPump.ExtraParameters["FlowRate"]);
            // Both change-of-state entries land in the pump block, in log order, and the threshold
            // entry between them does not.
            Assert.Equal(new[] { dtTime, dtTime.AddMinutes(9) }, objPump.EventDataEntries.Cast<EventEntry>().Select(e => e.EventTime));
            ThresholdEventEntry objThreshold = Assert.IsType<ThresholdEventEntry>(Assert.Single(
                objData.EventDataBlocks.Cast<EventDataBlock>().Single(b => b != objPump).EventDataEntries.Cast<object>()));
            Assert.Equal("C", objThreshold.Channel);
            Assert.Equal(4.2, objThreshold.Value);
            Assert.Equal(3.5, objThreshold.ThresholdValue);
            Assert.True(objThreshold.Alarmed);
        }

        /// <summary>A setup in the older PWPLCML format: a rain gauge with an alarm on Digital 1, a transducer with a
        /// V-notch weir on Analogue 3, output 1 active high.</summary>
        internal const string PwplcmlSetup =
            "<?xml version=\"1.0\"?>\n<PWPLCML>\n" +
            "  <Header SerialNumber=\"1234\" Sitename=\"Old Mill\" Node=\"N1\" Notes=\"from the old program\" LoggerType=\"5\" Channels=\"3\" NewConfig=\"false\" />\n" +
            "  <Channel Index=\"0\" Type=\"0\" Available=\"true\" SensorType=\"0\" MeasurementType=\"6\">\n" +
            "    <DigitalSensor SensorType=\"0\" SensorConfig=\"1\" Application=\"1\" />\n" +
            "    <RainGauge HeightPerTip=\"0.5\" M1=\"3\" C1=\"0\" />\n" +
            "    <LoggingFunction Index=\"0\" ChannelNum=\"0\" LoggingMode=\"3\" PhantomLoggingMode=\"0\" MeasInterval=\"9\" PhantomMeasInterval=\"0\" MeasType=\"6\" MeasUnits=\"0\">\n" +
            "      <Event Index=\"1\" EventType=\"1\" Output=\"0\" CVR=\"1\" HiThres=\"20\" LoThres=\"0\" Deadband=\"1\" VolThres=\"0\" Alarm=\"1\" />\n" +
            "    </LoggingFunction>\n" +
            "  </Channel>\n" +
            "  <Channel Index=\"2\" Type=\"1\" Available=\"true\" SensorType=\"0\" MeasurementType=\"3\">\n" +
            "    <AnalogueSensor SensorType=\"1\" Internal=\"false\" SensorConfig=\"0\" SensorIndex=\"0\" Application=\"4\" AmpGain=\"1\" />\n" +
            "    <TransducerSensor NonLinearity=\"0\" Offset=\"2\" GroundLevel=\"0\" PCal=\"150\" Range=\"10\" />\n" +
            "    <VNotchWeir ChannelWidth=\"1.2\" NotchAngle=\"90\" CrestHeight=\"0.2\" MaxHead=\"0.5\" MinHead=\"0\" />\n" +
            "  </Channel>\n" +
            "  <Output Index=\"0\" Available=\"true\" ActiveHigh=\"true\" VolThres=\"5\" />\n" +
            "</PWPLCML>\n";

        [Fact]
        public void PwplcmlFile_LoadsIntoALogger_OtherRootIsRefused()
        {
            // A GUID in the file name gives each run its own temp file. The finally block deletes
            // it.
            string strFile = Path.Combine(Path.GetTempPath(), "primelog-pwplcml-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                File.WriteAllText(strFile, PwplcmlSetup);
                Logger objLogger = new Logger();
                // LoadConfig reads the file into the given Logger and returns true for a PWPLCML
                // root.
                Assert.True(new XMLConfig().LoadConfig(strFile, objLogger));

                Assert.Equal(1234u, objLogger.SerialNumber);
                Assert.Equal("Old Mill", objLogger.SiteName);
                Assert.Equal(enLoggerType.Prime2_PnA_2_PlsOn, objLogger.LoggerType);
                RainGauge objGauge = Assert.IsType<RainGauge>(objLogger.LoggChannel[0].DigSensor.Application);
                Assert.Equal(0.5f, objGauge.HeightPerTip);
                // The Index attributes in the file pick the slots: logging function 0 and event
                // slot 1.
                LoggerData objRain = objLogger.LoggChannel[0].m_objLoggerData[0];
                Assert.Equal(enLogFuncMode.Cyclic, objRain.LoggingMode);
                Assert.Equal(9, objRain.MeasurementInterval);
                Assert.Equal(enEventType.EventGreaterThan, objRain.mEvent[1].EventType);
                Assert.Equal(20f, objRain.mEvent[1].HighThreshold);
                Assert.Equal(1, objRain.mEvent[1].Alarm);
                VNotchWeir objWeir = Assert.IsType<VNotchWeir>(objLogger.LoggChannel[2].AnaSensor.Application);
                Assert.Equal(1.2f, objWeir.ChannelWidth);
                // ApplicationInt holds the application as an enAnaApp value, alongside the
                // VNotchWeir object checked above.
                Assert.Equal(enAnaApp.VNotchWeir, objLogger.LoggChannel[2].AnaSensor.ApplicationInt);
                Assert.Equal(150f, objLogger.LoggChannel[2].AnaSensor.Sensor.PCAL);
                Assert.Equal(1f, objLogger.LoggChannel[2].AnaSensor.Sensor.AmpGain);
                Assert.True(objLogger.DigOutput[0].ActiveHigh);

                // a setup of the current format is not a PWPLCML file
                SetupOf(MakeLogger()).Save(strFile);
                // The same path is reused for the current-format document. LoadConfig refuses it
                // and returns false, and the finally block still deletes just the one file.
                Assert.False(new XMLConfig().LoadConfig(strFile, new Logger()));
            }
            finally
            {
                // The delete runs even when an assert above fails.
                File.Delete(strFile);
            }
        }
    }
}
