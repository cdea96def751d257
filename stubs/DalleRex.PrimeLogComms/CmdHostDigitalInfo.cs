// Stand-in for DalleRex.PrimeLogComms' CmdHostDigitalInfo: the logger's digital channel codes.
namespace DalleRex.PrimeLogComms
{
    public class CmdHostDigitalInfo
    {
        /// <summary>Digital application; the value is the Program form's application list index.</summary>
        public enum enDigApp
        {
            Flow = 0, FlowMeter = Flow, enLevel = Flow,
            Rain = 1, RainGauge = Rain, DIG_APP_RAIN_GAUGE = Rain,
            Pump = 2, enPumpStats = Pump, DIG_APP_PUMP_MONITOR = Pump,
            Overflow = 3, enRuntime = Overflow, DIG_APP_FPG_MONITOR = Overflow,
            None = 4,
        }
        /// <summary>State of an overflow (run-time) input.</summary>
        public enum enDigRuntimeState { enExposed = 0, enSubmerged = 1 }
        /// <summary>Level of a digital input.</summary>
        public enum enDigInputState { enLow = 0, enHigh = 1 }
    }
}
