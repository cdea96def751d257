// Stand-in for DalleRex.PrimeLogControl's Logger, comms part, with a plain simulated PrimeLog logger
// (the device itself is not rebuilt).
//
// WHERE THE SIMULATED LOGGERS LIVE: one file per logger in the folder given by the environment variable
// PRIMELOG_LOGGERS, else <ConfigFile.DataFolder>/Loggers. Over a cable (enCommsSettings Serial/Hardware)
// the logger is the one on the configured serial port: file "COM<port>.logger" (e.g. "COM1.logger").
// Over the modem (Modem/Dialup/IDirect) it is the logger whose number is dialled (ThisPhoneNumber): the
// file is named after the number's digits, e.g. "01234567890.logger". A file holds the programmed setup,
// the time of programming, the time of the last read-back and the logger's event log (BinaryFormatter).
// Program() creates/overwrites it, FactoryReset() deletes it; no file = no logger answering.
//
// The logger logs a simple signal of time: each channel follows a sine with a period of one day (phase
// by channel); analogue channels give a head in the sensor's range (through the sensor calibration and
// the application, e.g. a weir's flow), digital channels a pulse rate, its total (the integral since
// programming), a pump's on/off or an overflow's state. Readings exist at every programmed interval from
// the time of programming up to now, limited by the logging mode and the shared memory.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using DalleRex.CommonData;
using DalleRex.PrimeLogComms;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.PrimeLogControl
{
    public partial class Logger
    {
        /// <summary>Contents of a simulated logger's file.</summary>
        [Serializable]
        class DeviceFile
        {
            public Logger Setup;
            public uint SerialNumber;
            public long ProgramTime;
            public long LastRead;
            public ArrayList Events = new ArrayList();
        }

        /// <summary>One block of read-back readings and the channel it came from.</summary>
        class ReadBlock
        {
            public int Channel;
            public LoggingFunction Data;
        }

        [NonSerialized] bool m_blnAbort;
        [NonSerialized] bool m_blnConnected;
        [NonSerialized] ArrayList m_arrBlocks = new ArrayList();

        /// <summary>Stops a running read-back.</summary>
        public bool AbortClicked { set { m_blnAbort = value; } }

        /// <summary>Current raw A/D count of the first available analogue channel (set by ReadCurrentValues).</summary>
        public int AtoDCount { get; private set; }

        #region device file
        bool OverModem
        {
            get
            {
                return m_enCommsSettings == enCommsSettings.Modem || m_enCommsSettings == enCommsSettings.Dialup
                    || m_enCommsSettings == enCommsSettings.IDirect;
            }
        }

        static string LoggersFolder
        {
            get
            {
                string strFolder = Environment.GetEnvironmentVariable("PRIMELOG_LOGGERS");
                if (string.IsNullOrEmpty(strFolder))
                    strFolder = Path.Combine(ConfigFile.DataFolder, "Loggers");
                return strFolder;
            }
        }

        /// <summary>File of the logger this Logger talks to; null when there is no link to one.</summary>
        string DevicePath
        {
            get
            {
                if (!m_blnHasComms)
                    return null;
                string strName = null;
                if (OverModem)
                {
                    StringBuilder objDigits = new StringBuilder();
                    foreach (char c in ThisPhoneNumber ?? "")
                        if (char.IsDigit(c)) objDigits.Append(c);
                    if (m_objModemPortSettings != null && objDigits.Length > 0)
                        strName = objDigits.ToString();
                }
                else if (m_objSerialPortSettings != null)
                    strName = "COM" + m_objSerialPortSettings.Port;
                return strName == null ? null : Path.Combine(LoggersFolder, strName + ".logger");
            }
        }

        DeviceFile LoadDevice()
        {
            string strPath = DevicePath;
            if (strPath == null || !File.Exists(strPath))
                return null;
            try
            {
                using (FileStream objStream = File.OpenRead(strPath))
                    return (DeviceFile)new BinaryFormatter().Deserialize(objStream);
            }
            catch (Exception)
            {
                return null;    // an unreadable file answers like no logger
            }
        }

        void SaveDevice(DeviceFile a_objDevice)
        {
            string strPath = DevicePath;
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            using (FileStream objStream = File.Create(strPath))
                new BinaryFormatter().Serialize(objStream, a_objDevice);
        }

        static long Now { get { return new JulianConversion().GetCurrentJulianTime(); } }
        #endregion

        #region session
        ModemStatusEventArgs StatusArgs { get { return new ModemStatusEventArgs(SiteName, ThisPhoneNumber); } }

        static void SetCallState(CallStates a_enState)
        {
            if (ModemPort.TheCall != null)
                ModemPort.TheCall.CallStates = a_enState;
        }

        /// <summary>Opens the link (dials over the modem) and returns the logger's file contents, or null
        /// when no logger answers. a_blnProgramming: the link is made for programming, which puts a logger
        /// there when there is none (the call is answered; null is returned).</summary>
        DeviceFile Open(bool a_blnProgramming = false)
        {
            if (DevicePath == null)
                return null;
            if (OverModem && !m_blnConnected)
            {
                SetCallState(CallStates.Dialling);
                if (Dialling != null) Dialling(this, StatusArgs);
                if (!a_blnProgramming && !File.Exists(DevicePath))
                {
                    SetCallState(CallStates.Off);
                    if (Disconnected != null) Disconnected(this);
                    if (Idle != null) Idle(this);
                    return null;
                }
                SetCallState(CallStates.Connected);
                m_blnConnected = true;
                if (Connected != null) Connected(this, StatusArgs);
            }
            m_blnConnected = true;
            DeviceFile objDevice = LoadDevice();
            if (objDevice != null)
                Exchanging();
            return objDevice;
        }

        void Exchanging()
        {
            if (OverModem && SendReceive != null)
                SendReceive(this, StatusArgs);
        }

        /// <summary>Ends the session; over the modem the call is hung up (Disconnected, then Idle).</summary>
        public void Disconnect()
        {
            bool blnWasConnected = m_blnConnected;
            m_blnConnected = false;
            if (OverModem && blnWasConnected)
            {
                SetCallState(CallStates.Off);
                if (Disconnected != null) Disconnected(this);
                if (Idle != null) Idle(this);
            }
        }

        public void Disconnect(bool a_blnFlag)
        {
            Disconnect();
        }
        #endregion

        #region operations
        /// <summary>Reads the logger's setup into this Logger.</summary>
        public enComms ReadConfig(bool a_blnDisconnect, bool a_blnAutoDialInProgress)
        {
            RaiseProgress(enProgressType.Message, "Reading configuration");
            DeviceFile objDevice = Open();
            enComms enResult = enComms.enNoResponse;
            if (objDevice != null)
            {
                RaiseProgress(enProgressType.MaxItems, "2");
                CopySetup(objDevice.Setup, objDevice.SerialNumber);
                RaiseProgress(enProgressType.Increment, "");
                LastRead = objDevice.LastRead;
                ConfigValid = true;
                RaiseProgress(enProgressType.Increment, "");
                enResult = enComms.NoError;
            }
            if (a_blnDisconnect)
                Disconnect();
            return enResult;
        }

        void CopySetup(Logger a_objSetup, uint a_uintSerialNumber)
        {
            SerialNumber = a_uintSerialNumber;
            if (!string.IsNullOrEmpty(a_objSetup.SiteName))
                SiteName = a_objSetup.SiteName;
            if (!OverModem)
                ThisPhoneNumber = a_objSetup.ThisPhoneNumber;
            Array.Copy(a_objSetup.m_arrPhoneNumbersToDial, m_arrPhoneNumbersToDial, m_arrPhoneNumbersToDial.Length);
            Notes = a_objSetup.Notes;
            TestName = a_objSetup.TestName;
            Node = a_objSetup.Node;
            DMA = a_objSetup.DMA;
            GridRefEast = a_objSetup.GridRefEast;
            GridRefNorth = a_objSetup.GridRefNorth;
            NewConfig = a_objSetup.NewConfig;
            m_intChannels = a_objSetup.m_intChannels;
            LoggerType = a_objSetup.LoggerType;
            ModemType = a_objSetup.ModemType;
            Synchronise = a_objSetup.Synchronise;
            m_arrChannels = a_objSetup.m_arrChannels;
            m_arrDigOutput = a_objSetup.m_arrDigOutput;
            ChlorineGain = a_objSetup.ChlorineGain;
            ChlorineDefaultOffsetV = a_objSetup.ChlorineDefaultOffsetV;
            ChlorineDefaultOffsetMgL = a_objSetup.ChlorineDefaultOffsetMgL;
            ChlorineSpanV = a_objSetup.ChlorineSpanV;
            m_enUpdateClock = a_objSetup.m_enUpdateClock;
            m_bolAutoZero1 = a_objSetup.m_bolAutoZero1;
            m_bolAutoZero2 = a_objSetup.m_bolAutoZero2;
            m_intTimeBandSecs = a_objSetup.m_intTimeBandSecs;
        }

        /// <summary>Writes this setup to the logger (the logger on the link; one is there after this).
        /// The logger keeps its serial number; a new logger gets this one's or a new one. Logging restarts
        /// now; the auto-zero flags zero analogue 1/2 at the present reading.</summary>
        public enComms Program()
        {
            if (DevicePath == null)
                return enComms.enNoResponse;
            RaiseProgress(enProgressType.Message, "Programming logger");
            RaiseProgress(enProgressType.MaxItems, m_arrChannels.Length.ToString());
            DeviceFile objDevice = Open(true);
            if (objDevice == null)
                objDevice = new DeviceFile();
            if (objDevice.SerialNumber == 0)
                objDevice.SerialNumber = SerialNumber != 0 ? SerialNumber : (uint)new Random().Next(100000, 1000000);
            SerialNumber = objDevice.SerialNumber;

            long lngNow = Now;
            AutoZero(m_bolAutoZero1, (int)enChanNum.PrimePlusAnaOn1, lngNow);
            AutoZero(m_bolAutoZero2, (int)enChanNum.PrimePlusAnaOn2, lngNow);
            for (int i = 0; i < m_arrChannels.Length; i++)
                RaiseProgress(enProgressType.Increment, "");

            objDevice.Setup = this;
            objDevice.Events.Clear();           // a programmed logger starts its event log afresh
            m_objEventLog = new EventLog();
            objDevice.ProgramTime = objDevice.LastRead = LastRead = lngNow;
            Exchanging();
            SaveDevice(objDevice);
            ConfigValid = true;
            Disconnect();
            return enComms.NoError;
        }

        void AutoZero(bool a_blnZero, int a_intChannel, long a_lngNow)
        {
            Channel objChannel = m_arrChannels[a_intChannel];
            if (a_blnZero && objChannel.ChannelAvailable && objChannel.AnaSensor != null)
                objChannel.AnaSensor.Sensor.Offset = (float)RawCount(objChannel, a_intChannel, a_lngNow);
        }

        /// <summary>Reads the readings logged between Start and End (0 = open), kept for GetLogData, and the
        /// event log; updates LastRead in the logger. DataRead is not raised: the callers (ReadbackForm,
        /// PWAutoDial) save the blocks themselves through GetLogData, locally or to the remote database, so
        /// raising it here would save every block a second time (and locally even in server mode).</summary>
        public enComms ReadBack(bool a_blnEventLogRequired, bool a_blnAutoDialInProgress, bool a_blnUpdateClock)
        {
            m_arrBlocks = new ArrayList();
            RaiseProgress(enProgressType.Message, "Reading logged data");
            DeviceFile objDevice = Open();
            if (objDevice == null)
                return enComms.enNoResponse;
            if (objDevice.SerialNumber != SerialNumber)
                return enComms.enSecurityCheckFailed;

            Logger objSetup = objDevice.Setup;
            long lngNow = Now;
            RaiseProgress(enProgressType.MaxItems, (objSetup.m_arrChannels.Length * Channel.LOGGING_FUNCTIONS).ToString());
            JulianConversion objJulian = new JulianConversion();
            for (int i = 0; i < objSetup.m_arrChannels.Length; i++)
            {
                for (int j = 0; j < Channel.LOGGING_FUNCTIONS; j++)
                {
                    if (m_blnAbort)
                        return enComms.enNoResponse;
                    RaiseProgress(enProgressType.Increment, "");
                    LoggingFunction objData = ReadLoggingFunction(objSetup, i, j, objDevice.ProgramTime, lngNow, objJulian);
                    if (objData == null)
                        continue;
                    Exchanging();
                    ReadBlock objBlock = new ReadBlock();
                    objBlock.Channel = i;
                    objBlock.Data = objData;
                    m_arrBlocks.Add(objBlock);
                }
            }

            m_objEventLog = new EventLog();
            foreach (EventLogEntry objEntry in objDevice.Events)
            {
                long lngTime = objJulian.DateTimeToJulSecs(objEntry.m_dtDateTime);
                if ((Start == 0 || lngTime > Start) && (End == 0 || lngTime <= End))
                    m_objEventLog.EventLogEntries.Add(objEntry);
            }

            objDevice.LastRead = LastRead = lngNow;
            SaveDevice(objDevice);
            return enComms.NoError;
        }

        /// <summary>The readings of one logging function of the programmed setup in the read-back range,
        /// or null when it logs none there.</summary>
        LoggingFunction ReadLoggingFunction(Logger a_objSetup, int a_intChannel, int a_intSlot, long a_lngProgramTime, long a_lngNow, JulianConversion a_objJulian)
        {
            Channel objChannel = a_objSetup.m_arrChannels[a_intChannel];
            if (!objChannel.ChannelAvailable)
                return null;
            LoggerData objData = objChannel.m_objLoggerData[a_intSlot];
            LoggerData objTiming = objData;
            if (objData.LoggingMode == enLogFuncMode.NoLogging || objData.MeasurementInterval == 0)
            {
                // a derived function logs alongside the primary one
                objTiming = objChannel.m_objLoggerData[(int)enLogFuncType.Primary];
                if (!objChannel.Derived((enLogFuncType)a_intSlot) || objTiming.LoggingMode == enLogFuncMode.NoLogging
                    || objTiming.MeasurementInterval == 0)
                    return null;
            }
            long lngSecs = PLUtility.Instance.IndexToMeasInt(objTiming.MeasurementInterval);
            if (lngSecs <= 0)
                return null;

            // readings at ProgramTime + k * interval, k = kFirst..kLast
            long kFirst = 1, kLast = (a_lngNow - a_lngProgramTime) / lngSecs;
            if (objTiming.LoggingMode == enLogFuncMode.StartStop)
            {
                kFirst = Math.Max(kFirst, CeilDiv(objTiming.Start - a_lngProgramTime, lngSecs));
                if (objTiming.End > objTiming.Start)
                    kLast = Math.Min(kLast, FloorDiv(objTiming.End - a_lngProgramTime, lngSecs));
            }
            long lngMemory = a_objSetup.CalcStopWhenFullMemory(a_intChannel, a_intSlot, false);
            if (objTiming.LoggingMode == enLogFuncMode.Cyclic)
                kFirst = Math.Max(kFirst, kLast - lngMemory + 1);
            else
                kLast = Math.Min(kLast, kFirst + lngMemory - 1);
            if (Start != 0)
                kFirst = Math.Max(kFirst, FloorDiv(Start - a_lngProgramTime, lngSecs) + 1);
            if (End != 0)
                kLast = Math.Min(kLast, FloorDiv(End - a_lngProgramTime, lngSecs));
            if (kLast < kFirst)
                return null;

            LoggingFunction objBlock = new LoggingFunction();
            objBlock.SiteName = SiteName != "" ? SiteName : SerialNumber.ToString();
            objBlock.ChannelName = PLUtility.Instance.ChannelName[a_intChannel];
            objBlock.ReadingsType = SlotReadingsType(a_intSlot);
            objBlock.Units = objData.MeasurementUnits;
            objBlock.Interval = TimeSpan.FromSeconds(lngSecs);
            objBlock.TimeStamps = new ArrayList();
            objBlock.Values = new ArrayList();
            DataUnitsType objBase = DataUnitsType.GetPrimeLogBaseUnits(objData.MeasurementType);
            for (long k = kFirst; k <= kLast; k++)
            {
                long lngTime = a_lngProgramTime + k * lngSecs;
                double dblValue = Signal(a_objSetup, a_intChannel, a_intSlot, lngTime, a_lngProgramTime);
                if (objData.MeasurementUnits != null)
                    dblValue = DataUnitsType.ConvertUnits(dblValue, objBase, objData.MeasurementUnits);
                objBlock.TimeStamps.Add(a_objJulian.JulianToDateTime(lngTime));
                objBlock.Values.Add(dblValue);
            }
            return objBlock;
        }

        static long FloorDiv(long a, long b) { return a >= 0 ? a / b : -((-a + b - 1) / b); }
        static long CeilDiv(long a, long b) { return -FloorDiv(-a, b); }

        /// <summary>Reads each channel's present value (and total) from the logger.</summary>
        public enComms ReadCurrentValues()
        {
            DeviceFile objDevice = Open();
            if (objDevice == null)
                return enComms.enNoResponse;
            Logger objSetup = objDevice.Setup;
            long lngNow = Now;
            bool blnCount = false;
            for (int i = 0; i < m_arrChannels.Length && i < objSetup.m_arrChannels.Length; i++)
            {
                Channel objChannel = objSetup.m_arrChannels[i];
                double dblValue = FLOAT_NO_VALUE, dblTotal = FLOAT_NO_VALUE;
                if (objChannel.ChannelAvailable)
                {
                    dblValue = Signal(objSetup, i, (int)enLogFuncType.Primary, lngNow, objDevice.ProgramTime);
                    if (objChannel.DigSensor != null)
                    {
                        dblTotal = Signal(objSetup, i, (int)enLogFuncType.Total, lngNow, objDevice.ProgramTime);
                        dblValue = InputState(objChannel, dblValue);
                    }
                    else if (!blnCount)
                    {
                        AtoDCount = (int)Math.Round(RawCount(objChannel, i, lngNow));
                        blnCount = true;
                    }
                }
                m_arrChannels[i].CurrentValue = dblValue;
                m_arrChannels[i].CurrentTotal = dblTotal;
            }
            return enComms.NoError;
        }

        /// <summary>A pump's or overflow sensor's present value as the logger reports it: the input level
        /// (pump) or the submerged state (overflow); other applications' values as they are.</summary>
        static double InputState(Channel a_objChannel, double a_dblValue)
        {
            Pump objPump = a_objChannel.DigSensor.Application as Pump;
            if (objPump != null)
                return (a_dblValue > 0) == objPump.ActiveHigh
                    ? (int)CmdHostDigitalInfo.enDigInputState.enHigh : (int)CmdHostDigitalInfo.enDigInputState.enLow;
            if (a_objChannel.DigSensor.Application is OverflowSensor)
                return a_dblValue > 0 ? (int)CmdHostDigitalInfo.enDigRuntimeState.enSubmerged : (int)CmdHostDigitalInfo.enDigRuntimeState.enExposed;
            return a_dblValue;
        }

        /// <summary>The stored zero reading (present raw A/D count) of analogue channel a_intChannel
        /// (0 or 1 = analogue 1 or 2; a LoggChannel index is accepted as well).</summary>
        public void ReadAutoZero(int a_intChannel, ref int a_intAutoZero)
        {
            DeviceFile objDevice = Open();
            if (objDevice == null)
                return;
            int intSlot = AnalogueSlot(a_intChannel);
            Channel objChannel = objDevice.Setup.m_arrChannels[intSlot];
            if (objChannel.AnaSensor != null)
                a_intAutoZero = (int)Math.Round(RawCount(objChannel, intSlot, Now));
        }

        /// <summary>Writes the offset of a_objLogger's analogue channel a_intChannel into the logger.</summary>
        public void AutoCal(int a_intChannel, Logger a_objLogger, bool a_blnFlag)
        {
            DeviceFile objDevice = Open();
            if (objDevice == null)
                return;
            int intSlot = AnalogueSlot(a_intChannel);
            Channel objStored = objDevice.Setup.m_arrChannels[intSlot];
            Channel objNew = a_objLogger.m_arrChannels[intSlot];
            if (objStored.AnaSensor != null && objNew.AnaSensor != null)
            {
                objStored.AnaSensor.Sensor.Offset = objNew.AnaSensor.Sensor.Offset;
                SaveDevice(objDevice);
            }
        }

        /// <summary>Writes the events of analogue channel a_intChannel (0/1 or LoggChannel index) into the
        /// logger; a_blnFlag false clears them there.</summary>
        public void SetEvents(int a_intChannel, bool a_blnFlag)
        {
            DeviceFile objDevice = Open();
            if (objDevice == null)
                return;
            int intSlot = AnalogueSlot(a_intChannel);
            Channel objStored = objDevice.Setup.m_arrChannels[intSlot];
            for (int j = 0; j < objStored.m_objLoggerData.Length; j++)
            {
                Event[] arrEvents = objStored.m_objLoggerData[j].mEvent;
                for (int k = 0; k < arrEvents.Length; k++)
                    arrEvents[k] = a_blnFlag ? m_arrChannels[intSlot].m_objLoggerData[j].mEvent[k] : new Event();
            }
            if (objStored.AnaSensor != null && m_arrChannels[intSlot].AnaSensor != null)
                objStored.AnaSensor.Sensor.Offset = m_arrChannels[intSlot].AnaSensor.Sensor.Offset;
            SaveDevice(objDevice);
        }

        static int AnalogueSlot(int a_intChannel)
        {
            if (a_intChannel == 0) return (int)enChanNum.PrimePlusAnaOn1;
            if (a_intChannel == 1) return (int)enChanNum.PrimePlusAnaOn2;
            return a_intChannel;
        }

        /// <summary>Clears the logger (its file is deleted). Disconnected when no logger answers.</summary>
        public enComms FactoryReset()
        {
            DeviceFile objDevice = Open();
            enComms enResult = enComms.Disconnected;
            if (objDevice != null)
            {
                File.Delete(DevicePath);
                enResult = enComms.NoError;
            }
            Disconnect();
            return enResult;
        }

        /// <summary>True when the logger on the link has this serial number.</summary>
        public bool CheckSerialNumber(uint a_uintSerialNumber)
        {
            DeviceFile objDevice = Open();
            return objDevice != null && objDevice.SerialNumber == a_uintSerialNumber;
        }

        /// <summary>Adds a system event to the event log and to the logger's own event log.</summary>
        public void WriteSystemEventToEventLog(SystemEventState a_enState)
        {
            JulianConversion objJulian = new JulianConversion();
            EventLogEntry objEntry = new EventLogEntry(DalleRex.CommonData.EventType.SystemEvent, (int)a_enState, 0,
                objJulian.JulianToDateTime(Now));
            m_objEventLog.EventLogEntries.Add(objEntry);
            DeviceFile objDevice = LoadDevice();
            if (objDevice != null)
            {
                objDevice.Events.Add(objEntry);
                SaveDevice(objDevice);
            }
        }
        #endregion

        #region signal
        const double DAY = 86400.0;

        static double Phase(int a_intChannel) { return a_intChannel * 1.3; }
        static double Sine(int a_intChannel, long a_lngTime) { return Math.Sin(2 * Math.PI * a_lngTime / DAY + Phase(a_intChannel)); }

        /// <summary>Head (base units) that analogue channel a_intChannel senses at a time.</summary>
        static double Head(Channel a_objChannel, int a_intChannel, long a_lngTime)
        {
            float fltRange = a_objChannel.AnaSensor.Sensor.Range > 0 ? a_objChannel.AnaSensor.Sensor.Range : 10;
            return fltRange * (0.5 + 0.3 * Sine(a_intChannel, a_lngTime));
        }

        /// <summary>Raw A/D count of an analogue channel at a time (a sensor without zero error).</summary>
        static double RawCount(Channel a_objChannel, int a_intChannel, long a_lngTime)
        {
            return a_objChannel.AnaSensor.Sensor.UnCalibrate(Head(a_objChannel, a_intChannel, a_lngTime), false, true);
        }

        /// <summary>Value (base units) of a logging function of a channel at a time.</summary>
        static double Signal(Logger a_objSetup, int a_intChannel, int a_intSlot, long a_lngTime, long a_lngProgramTime)
        {
            Channel objChannel = a_objSetup.m_arrChannels[a_intChannel];
            if (objChannel.AnaSensor != null)
            {
                double dblHead = objChannel.AnaSensor.Sensor.Calibrate(RawCount(objChannel, a_intChannel, a_lngTime), true, true);
                return objChannel.AnaSensor.Application == null ? dblHead : objChannel.AnaSensor.Application.FromHead(dblHead);
            }
            if (objChannel.DigSensor == null)
                return 0;
            // pulse rate A (1 + 0.5 sin) per second and its integral since programming
            double A = 2 + a_intChannel, w = 2 * Math.PI / DAY, phi = Phase(a_intChannel);
            double dblRate = A * (1 + 0.5 * Sine(a_intChannel, a_lngTime));
            DigitalApplication objApp = objChannel.DigSensor.Application;
            if (a_intSlot == (int)enLogFuncType.Total)
            {
                double dblTotal = A * ((a_lngTime - a_lngProgramTime)
                    + 0.5 / w * (Math.Cos(w * a_lngProgramTime + phi) - Math.Cos(w * a_lngTime + phi)));
                FlowMeter objMeter = objApp as FlowMeter;
                if (objMeter != null)
                    dblTotal = objMeter.FlowTotalIndex + dblTotal * (objMeter.FCAL > 0 ? objMeter.FCAL : 1);
                if (objApp is RainGauge)
                    dblTotal /= 3600.0;
                return dblTotal;
            }
            if (objApp is FlowMeter)
                return dblRate * (((FlowMeter)objApp).FCAL > 0 ? ((FlowMeter)objApp).FCAL : 1);
            if (objApp is Pump)
                return Sine(a_intChannel, a_lngTime) > 0 ? ((Pump)objApp).FlowRate : 0;
            if (objApp is OverflowSensor)
                return Sine(a_intChannel, a_lngTime) > 0.6 ? 1 : 0;
            return dblRate;
        }
        #endregion
    }
}
