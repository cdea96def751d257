// Stand-in for DalleRex.PrimeLogControl.Sensors: the sensor part of the logger model (digital and
// analogue sensors and the analogue sensor kinds with their calibration values).
using System;
using DalleRex.PrimeLogComms;

namespace DalleRex.PrimeLogControl.Sensors
{
    /// <summary>Sensor of a digital (pulse) channel and its application.</summary>
    [Serializable]
    public class DigitalSensor
    {
        public DigitalSensor()
        {
            ApplicationInt = CmdHostDigitalInfo.enDigApp.Flow;
            Application = new FlowMeter();
        }
        public int SensorType { get; set; }
        public byte SensorConfig { get; set; }
        public int SensorNumber { get; set; }
        public DigitalApplication Application { get; set; }
        public CmdHostDigitalInfo.enDigApp ApplicationInt { get; set; }
    }

    /// <summary>Sensor of an analogue channel: the entry of PLUtility's sensor table and its calibration.</summary>
    [Serializable]
    public class AnalogueSensor
    {
        public AnalogueSensor()
        {
            ApplicationInt = enAnaApp.LevelBGD;
            Application = new PressureApplication();
            SetSensor(0);
        }
        public AnalogueSensorType Sensor { get; set; }
        public byte SensorConfig { get; set; }
        public int SensorIndex { get; set; }
        /// <summary>Sensor number of the sensor table entry SensorIndex.</summary>
        public int SensorNumber { get { return PLUtility.Instance.IndexToSensorNumber(SensorIndex, true); } }
        public bool SensorInternal { get; set; }
        public enAnaApp ApplicationInt { get; set; }
        public AnalogueApplication Application { get; set; }

        /// <summary>Selects sensor table entry a_intSensorIndex; a new sensor object (with the table's range)
        /// is made only when the index or the sensor kind changes, so set calibration values stay.</summary>
        public void SetSensor(int a_intSensorIndex)
        {
            enAnaSensType enType = (enAnaSensType)PLUtility.Instance.IndexToSensorType(a_intSensorIndex);
            if (Sensor == null || a_intSensorIndex != SensorIndex || Sensor.enType != enType)
            {
                Sensor = AnalogueSensorType.Create(enType);
                Sensor.Range = PLUtility.Instance.SensorRange(a_intSensorIndex);
            }
            SensorIndex = a_intSensorIndex;
        }

        /// <summary>Makes Sensor an object of the given kind (kept when it already is one).</summary>
        public void SetSensor(enAnaSensType a_enSensorType)
        {
            if (Sensor == null || Sensor.enType != a_enSensorType)
                Sensor = AnalogueSensorType.Create(a_enSensorType);
        }

        /// <summary>Scales a raw A/D count to base units: (raw - Offset) x Range / full count (x AmpGain).
        /// a_blnOffset applies the offset, a_blnGain the amplifier gain.</summary>
        public double CalAnalogueValue(uint a_uintRaw, bool a_blnOffset, bool a_blnGain)
        {
            return Sensor.Calibrate(a_uintRaw, a_blnOffset, a_blnGain);
        }
    }

    /// <summary>Analogue sensor kind with its calibration values (base class = no sensor).</summary>
    [Serializable]
    public class AnalogueSensorType
    {
        /// <summary>Full scale of the logger's A/D converter (counts).</summary>
        public const double FULL_COUNT = 4095.0;

        public AnalogueSensorType() { enType = enAnaSensType.SENSTYPE_NONE; }
        public enAnaSensType enType { get; protected set; }
        /// <summary>Transducer calibration, mV at 10 V x 100.</summary>
        public float PCAL { get; set; }
        /// <summary>Zero offset in A/D counts.</summary>
        public float Offset { get; set; }
        public float GroundLevel { get; set; }
        public float AmpGain { get; set; }
        /// <summary>Measuring range in base units (full count = Range).</summary>
        public float Range { get; set; }

        internal static AnalogueSensorType Create(enAnaSensType a_enType)
        {
            switch (a_enType)
            {
                case enAnaSensType.SENSTYPE_TRANSDUCER: return new TransducerSensor();
                case enAnaSensType.SENSTYPE_CURRENT: return new CurrentSensor();
                case enAnaSensType.SENSTYPE_VOLTAGE: return new VoltageSensor();
                default: return new AnalogueSensorType();
            }
        }

        double UnitsPerCount { get { return (Range > 0 ? Range : 10.0) / FULL_COUNT; } }
        double Gain { get { return AmpGain > 0 ? AmpGain : 1.0; } }

        internal double Calibrate(double a_dblRaw, bool a_blnOffset, bool a_blnGain)
        {
            double dblValue = (a_dblRaw - (a_blnOffset ? Offset : 0)) * UnitsPerCount;
            return a_blnGain ? dblValue * Gain : dblValue;
        }

        internal double UnCalibrate(double a_dblValue, bool a_blnOffset, bool a_blnGain)
        {
            double dblValue = a_blnGain ? a_dblValue / Gain : a_dblValue;
            return dblValue / UnitsPerCount + (a_blnOffset ? Offset : 0);
        }
    }

    [Serializable]
    public class TransducerSensor : AnalogueSensorType
    {
        public TransducerSensor() { enType = enAnaSensType.SENSTYPE_TRANSDUCER; }
        public TransducerSensor(float a_fltPCal, float a_fltOffset, float a_fltGroundLevel, float a_fltAmpGain, float a_fltRange) : this()
        {
            PCAL = a_fltPCal; Offset = a_fltOffset; GroundLevel = a_fltGroundLevel; AmpGain = a_fltAmpGain; Range = a_fltRange;
        }
        public float NonLinear { get; set; }
    }

    [Serializable]
    public class CurrentSensor : AnalogueSensorType
    {
        public CurrentSensor() { enType = enAnaSensType.SENSTYPE_CURRENT; }
        public CurrentSensor(float a_fltRange, float a_fltOffset, float a_fltAmpGain) : this()
        {
            Range = a_fltRange; Offset = a_fltOffset; AmpGain = a_fltAmpGain;
        }
        public uint CurrentGain { get; set; }
        public uint CurrentImpendence { get; set; }
        public uint CurrentOffset { get; set; }
        public float MinScale { get; set; }
        public float FullScale { get; set; }
    }

    [Serializable]
    public class VoltageSensor : AnalogueSensorType
    {
        public VoltageSensor() { enType = enAnaSensType.SENSTYPE_VOLTAGE; }
        public VoltageSensor(float a_fltRange, float a_fltOffset, float a_fltAmpGain) : this()
        {
            Range = a_fltRange; Offset = a_fltOffset; AmpGain = a_fltAmpGain;
        }
        public uint VoltGain { get; set; }
        public uint VoltImpendance { get; set; }
        public uint VoltOffset { get; set; }
        public float MinScale { get; set; }
        public float FullScale { get; set; }
    }
}
