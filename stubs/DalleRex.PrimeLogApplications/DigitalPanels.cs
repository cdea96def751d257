// Stand-in for DalleRex.PrimeLogApplications' RainGauge, Pump and OverflowSensor panels of the
// Program form (digital channel applications). Each shows the values of its
// DalleRex.PrimeLogControl model object and writes every edit into that same object.
using System;
using System.Windows.Forms;
using Model = DalleRex.PrimeLogControl;

namespace DalleRex.PrimeLogApplications
{
    /// <summary>Tipping-bucket rain gauge: rainfall per tip.</summary>
    public class RainGauge : UserControl
    {
        private Model.RainGauge m_objRainGauge;
        private readonly NumberField m_fldHeightPerTip;

        public RainGauge()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_fldHeightPerTip = NumberField.Float(this, 0, "Rainfall per tip:", "mm",
                () => m_objRainGauge.HeightPerTip, v => m_objRainGauge.HeightPerTip = v);
            ResumeLayout(false);
            m_fldHeightPerTip.Bind(false);
        }

        public void PopulateControl(Model.RainGauge a_objRainGauge)
        {
            m_objRainGauge = a_objRainGauge;
            m_fldHeightPerTip.Bind(a_objRainGauge != null);
        }
    }

    /// <summary>Pump monitor: the pump's flow rate and which input level means "running".</summary>
    public class Pump : UserControl
    {
        private Model.Pump m_objPump;
        private readonly NumberField m_fldFlowRate;
        private readonly CheckBox m_chkActiveHigh;
        private bool m_blnShowing;

        public Pump()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_fldFlowRate = NumberField.Float(this, 0, "Pump flow rate:", "m^3/h",
                () => m_objPump.FlowRate, v => m_objPump.FlowRate = v);
            m_chkActiveHigh = PanelLayout.AddCheckBox(this, 1, "Pump running when input is high");
            m_chkActiveHigh.CheckedChanged += new EventHandler(OnActiveHighChanged);
            ResumeLayout(false);
            PopulateControl(null);
        }

        public void PopulateControl(Model.Pump a_objPump)
        {
            m_objPump = a_objPump;
            m_fldFlowRate.Bind(a_objPump != null);
            m_blnShowing = true;
            m_chkActiveHigh.Checked = a_objPump != null && a_objPump.ActiveHigh;
            m_chkActiveHigh.Enabled = a_objPump != null;
            m_blnShowing = false;
        }

        private void OnActiveHighChanged(object sender, EventArgs e)
        {
            if (m_objPump != null && !m_blnShowing)
                m_objPump.ActiveHigh = m_chkActiveHigh.Checked;
        }
    }

    /// <summary>Overflow sensor: which input level means "overflowing".</summary>
    public class OverflowSensor : UserControl
    {
        private Model.OverflowSensor m_objSensor;
        private readonly CheckBox m_chkActiveHigh;
        private bool m_blnShowing;

        public OverflowSensor()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_chkActiveHigh = PanelLayout.AddCheckBox(this, 0, "Overflow when input is high");
            m_chkActiveHigh.CheckedChanged += new EventHandler(OnActiveHighChanged);
            ResumeLayout(false);
            PopulateControl(null);
        }

        public void PopulateControl(Model.OverflowSensor a_objOverflowSensor)
        {
            m_objSensor = a_objOverflowSensor;
            m_blnShowing = true;
            m_chkActiveHigh.Checked = a_objOverflowSensor != null && a_objOverflowSensor.ActiveHigh;
            m_chkActiveHigh.Enabled = a_objOverflowSensor != null;
            m_blnShowing = false;
        }

        private void OnActiveHighChanged(object sender, EventArgs e)
        {
            if (m_objSensor != null && !m_blnShowing)
                m_objSensor.ActiveHigh = m_chkActiveHigh.Checked;
        }
    }
}
