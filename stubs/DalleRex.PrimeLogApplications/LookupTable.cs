// Stand-in for DalleRex.PrimeLogApplications' LookupTable panel of the Program form: a head-to-flow
// table (one row per entry of the DalleRex.PrimeLogControl LookupTable) with its height and flow
// units. Edits are written into the table object it shows; picking flow units raises
// FlowUnitsChangeEventHandler with the units' text (the Program form shows them by its thresholds).
using System;
using System.Globalization;
using System.Windows.Forms;
using DalleRex.CommonData;
using Model = DalleRex.PrimeLogControl;

namespace DalleRex.PrimeLogApplications
{
    public class LookupTable : UserControl
    {
        private Model.LookupTable m_objTable;
        private bool m_blnShowing;

        private readonly ComboBox m_cboHeightUnits;
        private readonly ComboBox m_cboFlowUnits;
        private readonly DataGridView m_grdTable = new DataGridView();

        public event FlowUnitsChangeEventHandler FlowUnitsChangeEventHandler;

        public LookupTable()
        {
            SuspendLayout();
            PanelLayout.SetPanelSize(this);
            m_cboHeightUnits = PanelLayout.AddCombo(this, 0, "Height units:", 150);
            m_cboHeightUnits.SelectedIndexChanged += new EventHandler(OnHeightUnitsChanged);
            m_cboFlowUnits = PanelLayout.AddCombo(this, 1, "Flow units:", 150);
            m_cboFlowUnits.SelectedIndexChanged += new EventHandler(OnFlowUnitsChanged);

            m_grdTable.SetBounds(PanelLayout.LabelLeft, PanelLayout.RowTop(2), 380, 250 - PanelLayout.RowTop(2) - 8);
            m_grdTable.AllowUserToAddRows = false;
            m_grdTable.AllowUserToDeleteRows = false;
            m_grdTable.RowHeadersWidth = 50;
            m_grdTable.Columns.Add("Height", "Height");
            m_grdTable.Columns.Add("Flow", "Flow");
            m_grdTable.CellEndEdit += new DataGridViewCellEventHandler(OnCellEndEdit);
            Controls.Add(m_grdTable);
            ResumeLayout(false);
            m_grdTable.Enabled = false;
        }

        /// <summary>Shows the table's entries and keeps it: edits go into this object.</summary>
        public void PopulateControl(Model.LookupTable a_objTable)
        {
            m_objTable = a_objTable;
            m_blnShowing = true;
            if (m_cboHeightUnits.Items.Count == 0)
            {
                m_cboHeightUnits.Items.AddRange(DataUnitsType.GetConvertableUnitsDescriptionList(LoggingFunctionEnum.Height, true));
                m_cboFlowUnits.Items.AddRange(DataUnitsType.GetConvertableUnitsDescriptionList(LoggingFunctionEnum.Flow, true));
            }
            // The panel does not show the table's units; a pick sets them.
            m_cboHeightUnits.SelectedIndex = -1;
            m_cboFlowUnits.SelectedIndex = -1;

            m_grdTable.Rows.Clear();
            int intRows = a_objTable != null && a_objTable.Height != null && a_objTable.Flow != null
                ? Math.Min(a_objTable.Height.Length, a_objTable.Flow.Length) : 0;
            for (int i = 0; i < intRows; i++)
            {
                int intRow = m_grdTable.Rows.Add(a_objTable.Height[i].ToString(CultureInfo.CurrentCulture),
                    a_objTable.Flow[i].ToString(CultureInfo.CurrentCulture));
                m_grdTable.Rows[intRow].HeaderCell.Value = (i + 1).ToString();
            }
            m_grdTable.Enabled = a_objTable != null;
            m_blnShowing = false;
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_objTable == null || e.RowIndex < 0)
                return;
            float[] fltColumn = e.ColumnIndex == 0 ? m_objTable.Height : m_objTable.Flow;
            DataGridViewCell objCell = m_grdTable.Rows[e.RowIndex].Cells[e.ColumnIndex];
            float fltValue;
            if (objCell.Value != null && float.TryParse(objCell.Value.ToString().Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out fltValue))
                fltColumn[e.RowIndex] = fltValue;
            objCell.Value = fltColumn[e.RowIndex].ToString(CultureInfo.CurrentCulture);

            // The entries in use run up to the last row with a height or a flow.
            int intEntries = 0;
            for (int i = 0; i < m_grdTable.Rows.Count; i++)
            {
                if (m_objTable.Height[i] != 0 || m_objTable.Flow[i] != 0)
                    intEntries = i + 1;
            }
            m_objTable.Entries = intEntries;
        }

        private void OnHeightUnitsChanged(object sender, EventArgs e)
        {
            if (m_blnShowing || m_objTable == null || m_cboHeightUnits.SelectedIndex < 0)
                return;
            m_objTable.HeightUnits = DataUnitsType.GetConvertableUnits(LoggingFunctionEnum.Height,
                DataUnitsType.GetPrimeLogBaseUnits(LoggingFunctionEnum.Height))[m_cboHeightUnits.SelectedIndex];
        }

        private void OnFlowUnitsChanged(object sender, EventArgs e)
        {
            if (m_blnShowing || m_objTable == null || m_cboFlowUnits.SelectedIndex < 0)
                return;
            m_objTable.FlowUnits = DataUnitsType.GetConvertableUnits(LoggingFunctionEnum.Flow,
                DataUnitsType.GetPrimeLogBaseUnits(LoggingFunctionEnum.Flow))[m_cboFlowUnits.SelectedIndex];
            if (FlowUnitsChangeEventHandler != null)
                FlowUnitsChangeEventHandler(this, new FlowUnitsChangeEventArgs(m_cboFlowUnits.SelectedItem.ToString()));
        }
    }

    public delegate void FlowUnitsChangeEventHandler(object sender, FlowUnitsChangeEventArgs e);

    /// <summary>New flow units were picked: Unit is their text (readable by DataUnitsType.Parse).</summary>
    public class FlowUnitsChangeEventArgs : EventArgs
    {
        private readonly string m_strUnit;

        public FlowUnitsChangeEventArgs(string a_strUnit)
        {
            m_strUnit = a_strUnit;
        }

        public string Unit { get { return m_strUnit; } }
    }
}
