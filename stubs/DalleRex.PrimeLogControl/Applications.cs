// Stand-in for DalleRex.PrimeLogControl's channel applications: what a digital channel counts (flow
// meter, rain gauge, pump, overflow sensor) and how an analogue channel turns a head into a flow
// (weirs, venturi channel, lookup table, polynomial formula).
using System;
using System.Runtime.Serialization;
using DalleRex.CommonData;

namespace DalleRex.PrimeLogControl
{
    /// <summary>Application of a digital channel. Its total (slot Total) is derived from the counted pulses.</summary>
    [Serializable]
    public class DigitalApplication
    {
        public DigitalApplication() { }
        /// <summary>Pulse scaling (multiplier and constant) of the meter.</summary>
        public ushort m_usM1;
        public ushort m_usC1;
        /// <summary>True when the logging function is worked out by the logger from another one.</summary>
        public virtual bool Derived(enLogFuncType a_enLogFuncType)
        {
            return a_enLogFuncType == enLogFuncType.Total;
        }
    }

    [Serializable]
    public class FlowMeter : DigitalApplication
    {
        /// <summary>The first meter of PLUtility's flow meter list.</summary>
        public FlowMeter() : this(0, 1) { }
        /// <summary>a_intSensorIndex is the index in PLUtility's flow meter list.</summary>
        public FlowMeter(int a_intSensorIndex, float a_fltFCal)
        {
            SensorNumber = PLUtility.Instance.IndexToSensorNumber(a_intSensorIndex, false);
            FCAL = a_fltFCal;
        }
        public int SensorNumber { get; set; }
        public float FCAL { get; set; }
        public uint SamplePeriod { get; set; }
        public double FlowTotalIndex { get; set; }
        public bool LowFlows { get; set; }
    }

    [Serializable]
    public class RainGauge : DigitalApplication
    {
        public RainGauge() { HeightPerTip = 0.2f; }
        public RainGauge(float a_fltHeightPerTip) { HeightPerTip = a_fltHeightPerTip; }
        public float HeightPerTip { get; set; }
    }

    [Serializable]
    public class Pump : DigitalApplication
    {
        DataUnitsEnum m_enFlowRateUnits = DataUnitsEnum.cubicMetresPerHour;
        public Pump() { ActiveHigh = true; }
        public Pump(float a_fltFlowRate, DataUnitsEnum a_enFlowRateUnits, bool a_blnActiveHigh)
        {
            FlowRate = a_fltFlowRate; m_enFlowRateUnits = a_enFlowRateUnits; ActiveHigh = a_blnActiveHigh;
        }
        public float FlowRate { get; set; }
        public DataUnitsEnum FlowRateUnits { get { return m_enFlowRateUnits; } }
        public bool ActiveHigh { get; set; }
        public string ActiveHighText { get { return ActiveHigh ? "High" : "Low"; } }
    }

    [Serializable]
    public class OverflowSensor : DigitalApplication
    {
        public OverflowSensor() { ActiveHigh = true; }
        public OverflowSensor(bool a_blnActiveHigh) { ActiveHigh = a_blnActiveHigh; }
        public bool ActiveHigh { get; set; }
    }

    /// <summary>Application of an analogue channel (base: the head/level itself).</summary>
    [Serializable]
    public class AnalogueApplication
    {
        /// <summary>Analogue logging functions are all measured, none derived.</summary>
        public bool Derived(enLogFuncType a_enLogFuncType) { return false; }
        /// <summary>Value of the application for a head (base units); the base class returns the head.</summary>
        internal virtual double FromHead(double a_dblHead) { return a_dblHead; }
        /// <summary>Head limited to 0 below MinHead and to MaxHead above it (when MaxHead is set).</summary>
        internal static double Clamp(double a_dblHead, float a_fltMin, float a_fltMax)
        {
            if (a_dblHead < a_fltMin || a_dblHead < 0) return 0;
            if (a_fltMax > a_fltMin && a_dblHead > a_fltMax) return a_fltMax;
            return a_dblHead;
        }
    }

    /// <summary>Pressure or level measured directly.</summary>
    [Serializable]
    public class PressureApplication : AnalogueApplication
    {
        public PressureApplication() { }
    }

    [Serializable]
    public class RectangularWeir : AnalogueApplication
    {
        public RectangularWeir() { }
        public RectangularWeir(float a_fltWidth, float a_fltCrestHeight, float a_fltMaxHead, float a_fltMinHead)
        {
            Width = a_fltWidth; CrestHeight = a_fltCrestHeight; MaxHead = a_fltMaxHead; MinHead = a_fltMinHead;
        }
        public float Width { get; set; }
        public float CrestHeight { get; set; }
        public float MaxHead { get; set; }
        public float MinHead { get; set; }
        /// <summary>Q = 1.84 W h^1.5.</summary>
        internal override double FromHead(double a_dblHead)
        {
            return 1.84 * Width * Math.Pow(Clamp(a_dblHead, MinHead, MaxHead), 1.5);
        }
    }

    [Serializable]
    public class ConstrictedRectangularWeir : AnalogueApplication
    {
        public ConstrictedRectangularWeir() { }
        public ConstrictedRectangularWeir(float a_fltChannelWidth, float a_fltNotchWidth, float a_fltCrestHeight, float a_fltMaxHead, float a_fltMinHead)
        {
            ChannelWidth = a_fltChannelWidth; NotchWidth = a_fltNotchWidth; CrestHeight = a_fltCrestHeight; MaxHead = a_fltMaxHead; MinHead = a_fltMinHead;
        }
        public float ChannelWidth { get; set; }
        public float NotchWidth { get; set; }
        public float CrestHeight { get; set; }
        public float MaxHead { get; set; }
        public float MinHead { get; set; }
        /// <summary>Q = 1.84 (b - 0.2 h) h^1.5 with two end contractions.</summary>
        internal override double FromHead(double a_dblHead)
        {
            double h = Clamp(a_dblHead, MinHead, MaxHead);
            return 1.84 * Math.Max(0, NotchWidth - 0.2 * h) * Math.Pow(h, 1.5);
        }
    }

    [Serializable]
    public class VNotchWeir : AnalogueApplication
    {
        public VNotchWeir() { NotchAngle = 90; }
        public VNotchWeir(float a_fltChannelWidth, float a_fltNotchAngle, float a_fltCrestHeight, float a_fltMaxHead, float a_fltMinHead)
        {
            ChannelWidth = a_fltChannelWidth; NotchAngle = a_fltNotchAngle; CrestHeight = a_fltCrestHeight; MaxHead = a_fltMaxHead; MinHead = a_fltMinHead;
        }
        public float ChannelWidth { get; set; }
        /// <summary>Notch angle in degrees.</summary>
        public float NotchAngle { get; set; }
        public float CrestHeight { get; set; }
        public float MaxHead { get; set; }
        public float MinHead { get; set; }
        /// <summary>Q = 1.38 tan(angle/2) h^2.5.</summary>
        internal override double FromHead(double a_dblHead)
        {
            return 1.38 * Math.Tan(NotchAngle * Math.PI / 360.0) * Math.Pow(Clamp(a_dblHead, MinHead, MaxHead), 2.5);
        }
    }

    [Serializable]
    public class VenturiChannel : AnalogueApplication
    {
        public VenturiChannel() { CoeffInVel = 1; CoeffWallFric = 1; }
        public VenturiChannel(float a_fltCoeffInVel, float a_fltCoeffWallFric, float a_fltChannelWidth, float a_fltMaxHead, float a_fltMinHead)
        {
            CoeffInVel = a_fltCoeffInVel; CoeffWallFric = a_fltCoeffWallFric; ChannelWidth = a_fltChannelWidth; MaxHead = a_fltMaxHead; MinHead = a_fltMinHead;
        }
        public float ChannelWidth { get; set; }
        public float CoeffInVel { get; set; }
        public float CoeffWallFric { get; set; }
        public float MaxHead { get; set; }
        public float MinHead { get; set; }
        /// <summary>Q = 1.705 Cv Cd b h^1.5.</summary>
        internal override double FromHead(double a_dblHead)
        {
            return 1.705 * CoeffInVel * CoeffWallFric * ChannelWidth * Math.Pow(Clamp(a_dblHead, MinHead, MaxHead), 1.5);
        }
    }

    [Serializable]
    public class LookupTable : AnalogueApplication
    {
        const int DEFAULT_SIZE = 32;
        int m_intEntries;
        float[] m_arrHeight = new float[DEFAULT_SIZE];
        float[] m_arrFlow = new float[DEFAULT_SIZE];
        [NonSerialized] DataUnitsType m_objHeightUnits;
        [NonSerialized] DataUnitsType m_objFlowUnits;
        DataUnitsEnum m_enHeightUnits, m_enFlowUnits;

        public LookupTable() { }
        /// <summary>Number of used table rows (the arrays grow to hold them).</summary>
        public int Entries
        {
            get { return m_intEntries; }
            set
            {
                m_intEntries = value;
                if (value > m_arrHeight.Length) { Array.Resize(ref m_arrHeight, value); Array.Resize(ref m_arrFlow, value); }
            }
        }
        /// <summary>The table's units (no units until set).</summary>
        public DataUnitsType HeightUnits { get { return m_objHeightUnits ?? new DataUnitsType(); } set { m_objHeightUnits = value; } }
        public DataUnitsType FlowUnits { get { return m_objFlowUnits ?? new DataUnitsType(); } set { m_objFlowUnits = value; } }
        public float[] Height { get { return m_arrHeight; } }
        public float[] Flow { get { return m_arrFlow; } }

        /// <summary>Flow by linear interpolation between the table rows (heights ascending).</summary>
        internal override double FromHead(double a_dblHead)
        {
            int n = Math.Min(m_intEntries, m_arrHeight.Length);
            if (n == 0) return 0;
            if (a_dblHead <= m_arrHeight[0]) return m_arrFlow[0];
            for (int i = 1; i < n; i++)
            {
                if (a_dblHead <= m_arrHeight[i])
                {
                    double dblSpan = m_arrHeight[i] - m_arrHeight[i - 1];
                    double dblPart = dblSpan == 0 ? 1 : (a_dblHead - m_arrHeight[i - 1]) / dblSpan;
                    return m_arrFlow[i - 1] + dblPart * (m_arrFlow[i] - m_arrFlow[i - 1]);
                }
            }
            return m_arrFlow[n - 1];
        }

        [OnSerializing]
        void OnSerializing(StreamingContext a_objContext)
        {
            m_enHeightUnits = m_objHeightUnits == null ? DataUnitsEnum.NONE : (DataUnitsEnum)m_objHeightUnits;
            m_enFlowUnits = m_objFlowUnits == null ? DataUnitsEnum.NONE : (DataUnitsEnum)m_objFlowUnits;
        }
        [OnDeserialized]
        void OnDeserialized(StreamingContext a_objContext)
        {
            m_objHeightUnits = m_enHeightUnits;
            m_objFlowUnits = m_enFlowUnits;
        }
    }

    [Serializable]
    public class PolynomialFormula : AnalogueApplication
    {
        public PolynomialFormula() { }
        public PolynomialFormula(float a_fltA, float a_fltB, float a_fltC, float a_fltD, float a_fltN, float a_fltMaxHead, float a_fltMinHead)
        {
            A = a_fltA; B = a_fltB; C = a_fltC; D = a_fltD; N = a_fltN; MaxHead = a_fltMaxHead; MinHead = a_fltMinHead;
        }
        public float A { get; set; }
        public float B { get; set; }
        public float C { get; set; }
        public float D { get; set; }
        public float N { get; set; }
        public float MaxHead { get; set; }
        public float MinHead { get; set; }
        /// <summary>Q = A + B h + C h^2 + D h^N.</summary>
        internal override double FromHead(double a_dblHead)
        {
            double h = Clamp(a_dblHead, MinHead, MaxHead);
            return A + B * h + C * h * h + D * Math.Pow(h, N);
        }
    }
}
