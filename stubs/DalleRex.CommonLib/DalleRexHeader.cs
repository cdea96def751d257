// Stand-in for DalleRex.CommonLib's DalleRexHeader: the coloured header strip at the top of a form,
// showing one line of text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
    public class DalleRexHeader : UserControl
    {
        private readonly Label m_lblText;

        public DalleRexHeader()
        {
            m_lblText = new Label();
            m_lblText.Dock = DockStyle.Fill;
            m_lblText.BackColor = Color.Transparent;
            m_lblText.ForeColor = Color.White;
            m_lblText.Font = new Font(SystemFonts.DefaultFont.FontFamily, 12F, FontStyle.Bold);
            m_lblText.Padding = new Padding(8, 0, 8, 0);
            m_lblText.TextAlign = ContentAlignment.MiddleLeft;
            m_lblText.Name = "lblText";

            BackColor = Color.FromArgb(0, 51, 102);
            Size = new Size(400, 40);
            Controls.Add(m_lblText);
        }

        /// <summary>The header's text.</summary>
        public string LabelText
        {
            get { return m_lblText.Text; }
            set { m_lblText.Text = value; }
        }

        /// <summary>Where the text sits in the strip.</summary>
        public ContentAlignment TextAlign
        {
            get { return m_lblText.TextAlign; }
            set { m_lblText.TextAlign = value; }
        }
    }
}
