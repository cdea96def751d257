// Stand-in for DalleRex.CommonData's measurement types and units: LoggingFunctionEnum (what a channel
// measures), ReadingsTypeEnum (kind of logged readings), DataUnitsEnum and DataUnitsType (the units of
// each measurement, the logger's base units, the units a user may choose, and conversion between them).
using System;
using System.Collections;

namespace DalleRex.CommonData
{
    /// <summary>What a channel measures. Numbers are stored in setup files.</summary>
    public enum LoggingFunctionEnum
    {
        UndefinedLogFunction = -1,
        Nil = 0,
        Level = 1,
        Height = 2,
        Flow = 3,
        FlowRate = 4,
        TotalFlow = 5,
        Rainfall = 6,
        TotalRainfall = 7,
        ODzVelocity = 8,
        Tilt = 9,
        Pump = 10,
        VelocityAverage = 11,
        VelocitySurface = 12,
        VelocityBottom = 13,
        ChannelFlow = 14,
    }

    /// <summary>Another name of LoggingFunctionEnum, used only in casts (same numbers).</summary>
    public enum LoggingFunctionType
    {
    }

    /// <summary>
    /// The kind of readings a logging function logs. The plug-in names the same kinds in several ways:
    /// enFlow = Flow, enLevel = Level = Reading, Totalizer = Totaliser.
    /// </summary>
    public enum ReadingsTypeEnum
    {
        Flow = 0,
        enFlow = Flow,
        Level = 1,
        enLevel = Level,
        Reading = Level,
        Totaliser = 2,
        Totalizer = Totaliser,
        PulseFlow = 3,
        SensorReadings = 4,
        Status = 5,
        Binary = 6,
        enRuntime = 7,
        enStatistic = 8,
    }

    /// <summary>Units. Names are stored in setup files (e.g. a pump's FlowRateUnits).</summary>
    public enum DataUnitsEnum
    {
        NONE = 0,
        // length
        enMillimeter,
        centimetres,
        metres,
        inches,
        feet,
        // volume
        enLitre,
        cubicMetres,
        megalitres,
        gallons,
        // flow rate
        litresPerSecond,
        ldm3ps = litresPerSecond,
        litresPerMinute,
        cubicMetresPerHour,
        cubicMetresPerDay,
        megalitresPerDay,
        gallonsPerMinute,
        // velocity
        metresPerSecond,
        millimetresPerSecond,
        feetPerSecond,
        // angle
        degrees,
    }

    /// <summary>
    /// A unit with its descriptions. Conversion goes through the SI unit of its quantity.
    /// </summary>
    public class DataUnitsType
    {
        private enum Quantity { None, Length, Volume, FlowRate, Velocity, Angle }

        private class UnitInfo
        {
            public DataUnitsEnum Units;
            public Quantity Quantity;
            public double ToSI;        // value in this unit * ToSI = value in the SI unit of the quantity
            public string Description;
            public string ShortDescription;

            public UnitInfo(DataUnitsEnum a_enUnits, Quantity a_enQuantity, double a_dblToSI, string a_strDescription, string a_strShort)
            {
                Units = a_enUnits;
                Quantity = a_enQuantity;
                ToSI = a_dblToSI;
                Description = a_strDescription;
                ShortDescription = a_strShort;
            }
        }

        private const double GALLON = 0.00454609;   // imperial gallon in m^3

        private static readonly UnitInfo[] s_arUnits = new UnitInfo[]
        {
            new UnitInfo(DataUnitsEnum.NONE, Quantity.None, 1, "", ""),
            new UnitInfo(DataUnitsEnum.enMillimeter, Quantity.Length, 0.001, "millimetres", "mm"),
            new UnitInfo(DataUnitsEnum.centimetres, Quantity.Length, 0.01, "centimetres", "cm"),
            new UnitInfo(DataUnitsEnum.metres, Quantity.Length, 1, "metres", "m"),
            new UnitInfo(DataUnitsEnum.inches, Quantity.Length, 0.0254, "inches", "in"),
            new UnitInfo(DataUnitsEnum.feet, Quantity.Length, 0.3048, "feet", "ft"),
            new UnitInfo(DataUnitsEnum.enLitre, Quantity.Volume, 0.001, "litres", "l"),
            new UnitInfo(DataUnitsEnum.cubicMetres, Quantity.Volume, 1, "cubic metres", "m^3"),
            new UnitInfo(DataUnitsEnum.megalitres, Quantity.Volume, 1000, "megalitres", "Ml"),
            new UnitInfo(DataUnitsEnum.gallons, Quantity.Volume, GALLON, "gallons", "gal"),
            new UnitInfo(DataUnitsEnum.litresPerSecond, Quantity.FlowRate, 0.001, "litres per second", "l/s"),
            new UnitInfo(DataUnitsEnum.litresPerMinute, Quantity.FlowRate, 0.001 / 60, "litres per minute", "l/min"),
            new UnitInfo(DataUnitsEnum.cubicMetresPerHour, Quantity.FlowRate, 1.0 / 3600, "cubic metres per hour", "m^3/h"),
            new UnitInfo(DataUnitsEnum.cubicMetresPerDay, Quantity.FlowRate, 1.0 / 86400, "cubic metres per day", "m^3/d"),
            new UnitInfo(DataUnitsEnum.megalitresPerDay, Quantity.FlowRate, 1000.0 / 86400, "megalitres per day", "Ml/d"),
            new UnitInfo(DataUnitsEnum.gallonsPerMinute, Quantity.FlowRate, GALLON / 60, "gallons per minute", "gal/min"),
            new UnitInfo(DataUnitsEnum.metresPerSecond, Quantity.Velocity, 1, "metres per second", "m/s"),
            new UnitInfo(DataUnitsEnum.millimetresPerSecond, Quantity.Velocity, 0.001, "millimetres per second", "mm/s"),
            new UnitInfo(DataUnitsEnum.feetPerSecond, Quantity.Velocity, 0.3048, "feet per second", "ft/s"),
            new UnitInfo(DataUnitsEnum.degrees, Quantity.Angle, 1, "degrees", "deg"),
        };

        private DataUnitsEnum m_enUnits = DataUnitsEnum.NONE;

        public DataUnitsType()
        {
        }

        public DataUnitsType(DataUnitsEnum a_enUnits)
        {
            m_enUnits = a_enUnits;
        }

        public DataUnitsEnum DataUnitsEnum
        {
            get { return m_enUnits; }
            set { m_enUnits = value; }
        }

        /// <summary>Unit symbol, e.g. "mm", "l/s" ("" for no units).</summary>
        public string ShortDescription
        {
            get { return Info(m_enUnits).ShortDescription; }
        }

        /// <summary>Unit name, e.g. "millimetres", "litres per second" ("" for no units).</summary>
        public string Description
        {
            get { return Info(m_enUnits).Description; }
        }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Position of these units in the list GetConvertableUnits gives for the measurement type;
        /// -1 when they are not in it (FindPrimeLogDataUnit turns -1 back into no units).
        /// </summary>
        public int GetPrimeLogdataUnitIndex(LoggingFunctionEnum a_enMeasType)
        {
            DataUnitsType[] arUnits = GetConvertableUnits(a_enMeasType, GetPrimeLogBaseUnits(a_enMeasType));
            for (int i = 0; i < arUnits.Length; i++)
            {
                if (arUnits[i].DataUnitsEnum == m_enUnits)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Converts a value between two units of the same quantity. Values with no units, or between
        /// units of different quantities, are returned unchanged.
        /// </summary>
        public static double ConvertUnits(double a_dblValue, DataUnitsType a_objFrom, DataUnitsType a_objTo)
        {
            if (a_objFrom == null || a_objTo == null)
                return a_dblValue;
            UnitInfo objFrom = Info(a_objFrom.DataUnitsEnum);
            UnitInfo objTo = Info(a_objTo.DataUnitsEnum);
            if (objFrom.Quantity == Quantity.None || objFrom.Quantity != objTo.Quantity || objFrom.Units == objTo.Units)
                return a_dblValue;
            return a_dblValue * objFrom.ToSI / objTo.ToSI;
        }

        /// <summary>The units the logger itself works in for a measurement type.</summary>
        public static DataUnitsEnum GetPrimeLogBaseUnits(LoggingFunctionEnum a_enMeasType)
        {
            switch (a_enMeasType)
            {
                case LoggingFunctionEnum.Level:
                case LoggingFunctionEnum.Height:
                case LoggingFunctionEnum.Rainfall:
                case LoggingFunctionEnum.TotalRainfall:
                    return DataUnitsEnum.enMillimeter;
                case LoggingFunctionEnum.Flow:
                case LoggingFunctionEnum.FlowRate:
                case LoggingFunctionEnum.ChannelFlow:
                case LoggingFunctionEnum.Pump:
                    return DataUnitsEnum.litresPerSecond;
                case LoggingFunctionEnum.TotalFlow:
                    return DataUnitsEnum.enLitre;
                case LoggingFunctionEnum.ODzVelocity:
                case LoggingFunctionEnum.VelocityAverage:
                case LoggingFunctionEnum.VelocitySurface:
                case LoggingFunctionEnum.VelocityBottom:
                    return DataUnitsEnum.metresPerSecond;
                case LoggingFunctionEnum.Tilt:
                    return DataUnitsEnum.degrees;
                default:
                    return DataUnitsEnum.NONE;
            }
        }

        /// <summary>
        /// The units a user may choose for a measurement type that convert to/from the given base units,
        /// in a fixed order (the same order as GetConvertableUnitsDescriptionList).
        /// </summary>
        public static DataUnitsType[] GetConvertableUnits(LoggingFunctionEnum a_enMeasType, DataUnitsEnum a_enBaseUnits)
        {
            Quantity enQuantity = Info(GetPrimeLogBaseUnits(a_enMeasType)).Quantity;
            ArrayList arUnits = new ArrayList();
            if (enQuantity != Quantity.None && Info(a_enBaseUnits).Quantity == enQuantity)
            {
                foreach (UnitInfo objInfo in s_arUnits)
                {
                    if (objInfo.Quantity == enQuantity)
                        arUnits.Add(new DataUnitsType(objInfo.Units));
                }
            }
            return (DataUnitsType[])arUnits.ToArray(typeof(DataUnitsType));
        }

        /// <summary>
        /// Texts of the units GetConvertableUnits gives for the measurement type's base units, same order:
        /// the full descriptions, or the symbols when a_blnFullDescription is false.
        /// </summary>
        public static string[] GetConvertableUnitsDescriptionList(LoggingFunctionEnum a_enMeasType, bool a_blnFullDescription)
        {
            DataUnitsType[] arUnits = GetConvertableUnits(a_enMeasType, GetPrimeLogBaseUnits(a_enMeasType));
            string[] arTexts = new string[arUnits.Length];
            for (int i = 0; i < arUnits.Length; i++)
                arTexts[i] = a_blnFullDescription ? arUnits[i].Description : arUnits[i].ShortDescription;
            return arTexts;
        }

        /// <summary>The units at a position of GetConvertableUnits' list; no units for a position outside it.</summary>
        public static DataUnitsType FindPrimeLogDataUnit(LoggingFunctionEnum a_enMeasType, int a_intIndex)
        {
            DataUnitsType[] arUnits = GetConvertableUnits(a_enMeasType, GetPrimeLogBaseUnits(a_enMeasType));
            if (a_intIndex >= 0 && a_intIndex < arUnits.Length)
                return arUnits[a_intIndex];
            return new DataUnitsType();
        }

        /// <summary>
        /// Reads units from a DataUnitsEnum name, a description or a symbol (e.g. "cubicMetresPerHour",
        /// "litres per second", "mm"). Unknown or empty text gives NONE.
        /// </summary>
        public static DataUnitsEnum Parse(string a_strUnits)
        {
            if (a_strUnits == null)
                return DataUnitsEnum.NONE;
            string strUnits = a_strUnits.Trim();
            if (strUnits.Length == 0)
                return DataUnitsEnum.NONE;
            foreach (UnitInfo objInfo in s_arUnits)
            {
                if (objInfo.ShortDescription == strUnits || objInfo.Description == strUnits)
                    return objInfo.Units;
            }
            foreach (string strName in Enum.GetNames(typeof(DataUnitsEnum)))
            {
                if (string.Equals(strName, strUnits, StringComparison.OrdinalIgnoreCase))
                    return (DataUnitsEnum)Enum.Parse(typeof(DataUnitsEnum), strName);
            }
            foreach (UnitInfo objInfo in s_arUnits)
            {
                if (string.Equals(objInfo.Description, strUnits, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(objInfo.ShortDescription, strUnits, StringComparison.OrdinalIgnoreCase))
                    return objInfo.Units;
            }
            return DataUnitsEnum.NONE;
        }

        public static implicit operator DataUnitsType(DataUnitsEnum a_enUnits)
        {
            return new DataUnitsType(a_enUnits);
        }

        public static explicit operator DataUnitsEnum(DataUnitsType a_objUnits)
        {
            return a_objUnits == null ? DataUnitsEnum.NONE : a_objUnits.DataUnitsEnum;
        }

        private static UnitInfo Info(DataUnitsEnum a_enUnits)
        {
            foreach (UnitInfo objInfo in s_arUnits)
            {
                if (objInfo.Units == a_enUnits)
                    return objInfo;
            }
            return s_arUnits[0];
        }
    }
}
