// Stand-in for DalleRex.PrimeLogApplications' FlowMeter panel of the Program form and its events:
// the flow-meter type (from PLUtility's digital sensor table), calibration (FCAL), sample period,
// flow total index and low-flow logging. Edits are written into the DalleRex.PrimeLogControl
// FlowMeter it shows; a new meter type raises MeterChangeEventHandler (the Program form then copies
// the meter's m, c, config and sensor number onto the channel), the low-flow box raises
// LowFlowEventHandler.
using System;
using System.Collections;
using System.Windows.Forms;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using Model = DalleRex.PrimeLogControl;

namespace DalleRex.PrimeLogApplications
{
    public class FlowMeter : UserControl
    {
        // Longest digital sensor table looked at when listing the meter types.
        private const int MaxMeterTypes = 256;

        private Model.FlowMeter m_objMeter;
        private FormUtilities m_objFormUtilities;
        private bool m_blnShowEvents = true;
        private bool m_blnLowFlowReported;
        private bool m_blnShowing;
        // Sensor number of each item of m_cboMeterType.
        private readonly ArrayList m_objSensorNumbers = new ArrayList();

        private readonly ComboBox m_cboMeterType;
        private readonly NumberField m_fldFCal;
        private readonly NumberField m_fldSamplePeriod;
        private readonly NumberField m_fldFlowTotalIndex;
        private readonly CheckBox m_chkLowFlows;

        public event MeterChangeEventHandler MeterChangeEventHandler;
        public event LowFlowEventHandler LowFlowEventHandler;

        public FlowMeter()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_cboMeterType = PanelLayout.AddCombo(this, 0, "Flow meter type:", 200);
            m_cboMeterType.SelectedIndexChanged += new EventHandler(OnMeterTypeChanged);
            m_fldFCal = NumberField.Float(this, 1, "Calibration factor (FCAL):", "",
                () => m_objMeter.FCAL, v => m_objMeter.FCAL = v);
            m_fldSamplePeriod = NumberField.UInt(this, 2, "Sample period:", "s",
                () => m_objMeter.SamplePeriod, v => m_objMeter.SamplePeriod = v);
            m_fldFlowTotalIndex = NumberField.Double(this, 3, "Flow total index:", "",
                () => m_objMeter.FlowTotalIndex, v => m_objMeter.FlowTotalIndex = v);
            m_chkLowFlows = PanelLayout.AddCheckBox(this, 4, "Log low flows");
            m_chkLowFlows.CheckedChanged += new EventHandler(OnLowFlowsChanged);
            ResumeLayout(false);
            ShowMeter();
        }

        /// <summary>The list filler used for the meter type list.</summary>
        public void SetFormUtilities(FormUtilities a_objFormUtilities)
        {
            m_objFormUtilities = a_objFormUtilities;
        }

        /// <summary>
        /// Shows the meter and keeps it: edits go into this object. On an output channel
        /// (a_blnOutputChannel) the meter type is fixed by the paired input and cannot be changed.
        /// </summary>
        public void PopulateControl(Model.FlowMeter a_objFlowMeter, bool a_blnOutputChannel)
        {
            m_objMeter = a_objFlowMeter;
            if (m_objSensorNumbers.Count == 0)
                FillMeterTypes();
            ShowMeter();
            m_cboMeterType.Enabled = a_objFlowMeter != null && !a_blnOutputChannel;

            // The Program form keeps the events box in step with the low-flow state this panel
            // last reported; a meter with another low-flow setting reports it now.
            if (a_objFlowMeter != null && a_objFlowMeter.LowFlows != m_blnLowFlowReported)
                ReportLowFlow(a_objFlowMeter.LowFlows);
        }

        /// <summary>Whether the Program form shows the events for this flow meter.</summary>
        public bool ShowEvents
        {
            get { return m_blnShowEvents; }
            set { m_blnShowEvents = value; }
        }

        /// <summary>Shows the units of the flow total index (the units of the total slot).</summary>
        public void UpdateFlowTotalIndexUnits(DataUnitsType a_objUnits)
        {
            m_fldFlowTotalIndex.UnitsLabel.Text = a_objUnits != null ? a_objUnits.ShortDescription : "";
        }

        private void FillMeterTypes()
        {
            // The meter types are the digital sensor table: index i has sensor number
            // IndexToSensorNumber(i, false); the table ends where the mapping stops.
            ArrayList objNames = new ArrayList();
            Model.PLUtility objUtility = Model.PLUtility.Instance;
            for (int i = 0; i < MaxMeterTypes; i++)
            {
                int intSensorNumber;
                try
                {
                    intSensorNumber = objUtility.IndexToSensorNumber(i, false);
                }
                catch (IndexOutOfRangeException)
                {
                    break;
                }
                catch (ArgumentOutOfRangeException)
                {
                    break;
                }
                if (intSensorNumber < 0 || objUtility.SensorNumberToIndex(intSensorNumber, false) != i)
                    break;
                m_objSensorNumbers.Add(intSensorNumber);
                objNames.Add(objUtility.FlowMeterName(intSensorNumber));
            }

            string[] strNames = (string[])objNames.ToArray(typeof(string));
            m_blnShowing = true;
            if (m_objFormUtilities != null)
                m_objFormUtilities.setComboItems(strNames.Length, strNames, m_cboMeterType);
            else
            {
                m_cboMeterType.Items.Clear();
                m_cboMeterType.Items.AddRange(strNames);
            }
            m_blnShowing = false;
        }

        private void ShowMeter()
        {
            bool blnHasMeter = m_objMeter != null;
            m_blnShowing = true;
            m_cboMeterType.SelectedIndex = blnHasMeter ? m_objSensorNumbers.IndexOf(m_objMeter.SensorNumber) : -1;
            m_chkLowFlows.Checked = blnHasMeter && m_objMeter.LowFlows;
            m_chkLowFlows.Enabled = blnHasMeter;
            m_blnShowing = false;
            m_fldFCal.Bind(blnHasMeter);
            m_fldSamplePeriod.Bind(blnHasMeter);
            m_fldFlowTotalIndex.Bind(blnHasMeter);
        }

        private void OnMeterTypeChanged(object sender, EventArgs e)
        {
            if (m_blnShowing || m_objMeter == null || m_cboMeterType.SelectedIndex < 0)
                return;
            m_objMeter.SensorNumber = (int)m_objSensorNumbers[m_cboMeterType.SelectedIndex];
            if (MeterChangeEventHandler != null)
                MeterChangeEventHandler(this, new MeterChangeEventArgs(m_objMeter));
        }

        private void OnLowFlowsChanged(object sender, EventArgs e)
        {
            if (m_blnShowing || m_objMeter == null)
                return;
            m_objMeter.LowFlows = m_chkLowFlows.Checked;
            ReportLowFlow(m_chkLowFlows.Checked);
        }

        private void ReportLowFlow(bool a_blnLowFlow)
        {
            m_blnLowFlowReported = a_blnLowFlow;
            if (LowFlowEventHandler != null)
                LowFlowEventHandler(this, new LowFlowEventArgs(a_blnLowFlow));
        }
    }

    public delegate void MeterChangeEventHandler(object sender, MeterChangeEventArgs e);

    /// <summary>A new flow meter type was picked: Meter is the flow meter (with its new SensorNumber).</summary>
    public class MeterChangeEventArgs : EventArgs
    {
        private readonly Model.FlowMeter m_objMeter;

        public MeterChangeEventArgs(Model.FlowMeter a_objMeter)
        {
            m_objMeter = a_objMeter;
        }

        public Model.FlowMeter Meter { get { return m_objMeter; } }
    }

    public delegate void LowFlowEventHandler(object sender, LowFlowEventArgs e);

    /// <summary>Low-flow logging was switched on (LowFlow true) or off.</summary>
    public class LowFlowEventArgs : EventArgs
    {
        private readonly bool m_blnLowFlow;

        public LowFlowEventArgs(bool a_blnLowFlow)
        {
            m_blnLowFlow = a_blnLowFlow;
        }

        public bool LowFlow { get { return m_blnLowFlow; } }
    }
}
