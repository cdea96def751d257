// SKELETON: stand-in declarations for DalleRex.PrimeLogComms (to be filled in)
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.PrimeLogComms
{
    public partial class CmdHostDigitalInfo
    {
        public enum enDigApp
        {
            None,
            Flow,
            FlowMeter,
            Rain,
            RainGauge,
            Pump,
            Overflow,
            enLevel,
            enRuntime,
            enPumpStats,
            DIG_APP_PUMP_MONITOR,
            DIG_APP_FPG_MONITOR,
            DIG_APP_RAIN_GAUGE,
        }
        public enum enDigRuntimeState
        {
            enSubmerged,
        }
        public enum enDigInputState
        {
            enHigh,
        }
    }

}
