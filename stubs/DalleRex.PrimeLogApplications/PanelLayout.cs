// Stand-in for DalleRex.PrimeLogApplications: shared layout helpers of the application panels
// (labels on the left, inputs on the right, one row per value) and NumberField, a text box bound
// to one numeric value of a model object: it shows the value and writes each valid edit back.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DalleRex.PrimeLogApplications
{
    internal static class PanelLayout
    {
        public const int Top = 8;
        public const int RowHeight = 26;
        public const int LabelLeft = 8;
        public const int LabelWidth = 170;
        public const int InputLeft = 182;
        public const int InputWidth = 100;
        public const int UnitsLeft = 288;
        public const int UnitsWidth = 90;

        public static int RowTop(int a_intRow)
        {
            return Top + a_intRow * RowHeight;
        }

        public static void SetPanelSize(UserControl a_objPanel)
        {
            a_objPanel.Size = new Size(400, 250);
        }

        public static Label AddLabel(Control a_objParent, int a_intRow, string a_strText)
        {
            Label lbl = new Label();
            lbl.Text = a_strText;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            lbl.SetBounds(LabelLeft, RowTop(a_intRow), LabelWidth, 21);
            a_objParent.Controls.Add(lbl);
            return lbl;
        }

        public static Label AddUnits(Control a_objParent, int a_intRow, string a_strText)
        {
            Label lbl = new Label();
            lbl.Text = a_strText;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            lbl.SetBounds(UnitsLeft, RowTop(a_intRow), UnitsWidth, 21);
            a_objParent.Controls.Add(lbl);
            return lbl;
        }

        public static ComboBox AddCombo(Control a_objParent, int a_intRow, string a_strLabel, int a_intWidth)
        {
            AddLabel(a_objParent, a_intRow, a_strLabel);
            ComboBox cbo = new ComboBox();
            cbo.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo.SetBounds(InputLeft, RowTop(a_intRow), a_intWidth, 21);
            a_objParent.Controls.Add(cbo);
            return cbo;
        }

        public static CheckBox AddCheckBox(Control a_objParent, int a_intRow, string a_strText)
        {
            CheckBox chk = new CheckBox();
            chk.Text = a_strText;
            chk.SetBounds(LabelLeft, RowTop(a_intRow), LabelWidth + InputWidth + 12, 22);
            a_objParent.Controls.Add(chk);
            return chk;
        }
    }

    /// <summary>
    /// A labelled text box for one number of a model object. Bind() shows the model's value;
    /// from then on every edit that parses (current culture) is written into the model. Text that
    /// does not parse is replaced by the model's value when the box is left.
    /// </summary>
    internal sealed class NumberField
    {
        private readonly TextBox m_txtValue = new TextBox();
        private readonly Label m_lblUnits;
        private readonly Func<string> m_fnGet;
        private readonly Func<string, bool> m_fnSet;
        private bool m_blnBound;
        private bool m_blnShowing;

        private NumberField(Control a_objParent, int a_intRow, string a_strLabel, string a_strUnits, Func<string> a_fnGet, Func<string, bool> a_fnSet)
        {
            m_fnGet = a_fnGet;
            m_fnSet = a_fnSet;
            PanelLayout.AddLabel(a_objParent, a_intRow, a_strLabel);
            m_txtValue.SetBounds(PanelLayout.InputLeft, PanelLayout.RowTop(a_intRow), PanelLayout.InputWidth, 21);
            m_txtValue.TextChanged += new EventHandler(OnTextChanged);
            m_txtValue.Validating += new System.ComponentModel.CancelEventHandler(OnValidating);
            a_objParent.Controls.Add(m_txtValue);
            m_lblUnits = PanelLayout.AddUnits(a_objParent, a_intRow, a_strUnits);
        }

        public static NumberField Float(Control a_objParent, int a_intRow, string a_strLabel, string a_strUnits, Func<float> a_fnGet, Action<float> a_fnSet)
        {
            return new NumberField(a_objParent, a_intRow, a_strLabel, a_strUnits,
                () => a_fnGet().ToString(CultureInfo.CurrentCulture),
                s =>
                {
                    float flt;
                    if (!float.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out flt))
                        return false;
                    a_fnSet(flt);
                    return true;
                });
        }

        public static NumberField Double(Control a_objParent, int a_intRow, string a_strLabel, string a_strUnits, Func<double> a_fnGet, Action<double> a_fnSet)
        {
            return new NumberField(a_objParent, a_intRow, a_strLabel, a_strUnits,
                () => a_fnGet().ToString(CultureInfo.CurrentCulture),
                s =>
                {
                    double dbl;
                    if (!double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out dbl))
                        return false;
                    a_fnSet(dbl);
                    return true;
                });
        }

        public static NumberField UInt(Control a_objParent, int a_intRow, string a_strLabel, string a_strUnits, Func<uint> a_fnGet, Action<uint> a_fnSet)
        {
            return new NumberField(a_objParent, a_intRow, a_strLabel, a_strUnits,
                () => a_fnGet().ToString(CultureInfo.CurrentCulture),
                s =>
                {
                    uint uin;
                    if (!uint.TryParse(s, NumberStyles.Integer, CultureInfo.CurrentCulture, out uin))
                        return false;
                    a_fnSet(uin);
                    return true;
                });
        }

        public TextBox TextBox { get { return m_txtValue; } }
        public Label UnitsLabel { get { return m_lblUnits; } }

        /// <summary>Binds to the model (true: shows its value) or unbinds and clears (false).</summary>
        public void Bind(bool a_blnBound)
        {
            m_blnBound = a_blnBound;
            Show();
        }

        /// <summary>Shows the model's current value.</summary>
        public void Show()
        {
            m_blnShowing = true;
            m_txtValue.Text = m_blnBound ? m_fnGet() : "";
            m_txtValue.Enabled = m_blnBound;
            m_blnShowing = false;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            if (m_blnBound && !m_blnShowing)
                m_fnSet(m_txtValue.Text.Trim());
        }

        private void OnValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_blnBound && !m_fnSet(m_txtValue.Text.Trim()))
                Show();
        }
    }
}
