// SKELETON: stand-in declarations for DalleRex.PrimeLogApplications (to be filled in)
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
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.PrimeLogApplications
{
    public partial class FlowMeter : UserControl
    {
            public FlowMeter() { }
            public event MeterChangeEventHandler MeterChangeEventHandler;
            public event LowFlowEventHandler LowFlowEventHandler;
            public void SetFormUtilities(FormUtilities a_objFormUtilities) { throw new NotImplementedException(); }
            public void PopulateControl(DalleRex.PrimeLogControl.FlowMeter a_objFlowMeter, bool a_blnOutputChannel) { throw new NotImplementedException(); }
            public bool ShowEvents { get; set; }
            public void UpdateFlowTotalIndexUnits(DataUnitsType a_objUnits) { throw new NotImplementedException(); }
    }

    public partial class RainGauge : UserControl
    {
            public RainGauge() { }
            public void PopulateControl(DalleRex.PrimeLogControl.RainGauge a_objRainGauge) { throw new NotImplementedException(); }
    }

    public partial class Pump : UserControl
    {
            public Pump() { }
            public void PopulateControl(DalleRex.PrimeLogControl.Pump a_objPump) { throw new NotImplementedException(); }
    }

    public partial class OverflowSensor : UserControl
    {
            public OverflowSensor() { }
            public void PopulateControl(DalleRex.PrimeLogControl.OverflowSensor a_objOverflowSensor) { throw new NotImplementedException(); }
    }

    public partial class RectWeir : UserControl
    {
            public RectWeir() { }
            public void PopulateControl(DalleRex.PrimeLogControl.RectangularWeir a_objWeir) { throw new NotImplementedException(); }
    }

    public partial class ConstRectWeir : UserControl
    {
            public ConstRectWeir() { }
            public void PopulateControl(DalleRex.PrimeLogControl.ConstrictedRectangularWeir a_objWeir) { throw new NotImplementedException(); }
    }

    public partial class VNotchWeir : UserControl
    {
            public VNotchWeir() { }
            public void PopulateControl(DalleRex.PrimeLogControl.VNotchWeir a_objWeir) { throw new NotImplementedException(); }
    }

    public partial class VenturiChannel : UserControl
    {
            public VenturiChannel() { }
            public void PopulateControl(DalleRex.PrimeLogControl.VenturiChannel a_objChannel) { throw new NotImplementedException(); }
    }

    public partial class PolynomialFormula : UserControl
    {
            public PolynomialFormula() { }
            public void PopulateControl(DalleRex.PrimeLogControl.PolynomialFormula a_objFormula) { throw new NotImplementedException(); }
    }

    public partial class LookupTable : UserControl
    {
            public LookupTable() { }
            public event FlowUnitsChangeEventHandler FlowUnitsChangeEventHandler;
    }

    public delegate void MeterChangeEventHandler(object sender, MeterChangeEventArgs e);

    public partial class MeterChangeEventArgs : EventArgs
    {
            public DalleRex.PrimeLogControl.FlowMeter Meter { get; set; }
    }

    public delegate void LowFlowEventHandler(object sender, LowFlowEventArgs e);

    public partial class LowFlowEventArgs : EventArgs
    {
            public bool LowFlow { get; set; }
    }

    public delegate void FlowUnitsChangeEventHandler(object sender, FlowUnitsChangeEventArgs e);

    public partial class FlowUnitsChangeEventArgs : EventArgs
    {
            public string Unit { get; set; }
    }

}
