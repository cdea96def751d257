// Stand-in for DalleRex.CommonLib's message windows: ModelessMessageBox (a message window that does not
// block its caller) and ListMsgBox (a dialog showing a list of lines).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
    public class ModelessMessageBox : Form
    {
        private ModelessMessageBox(string a_strText)
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 140);

            Label lblText = new Label();
            lblText.Name = "lblText";
            lblText.Text = a_strText ?? "";
            lblText.Location = new Point(12, 12);
            lblText.Size = new Size(336, 80);
            lblText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

            Button btnOk = new Button();
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.Size = new Size(80, 26);
            btnOk.Location = new Point(ClientSize.Width - 92, ClientSize.Height - 38);
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Click += delegate { Close(); };

            Controls.Add(lblText);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
        }

        /// <summary>Shows the text in a window of its own and returns at once; OK closes it.</summary>
        public static void Show(string a_strText)
        {
            new ModelessMessageBox(a_strText).Show();
        }
    }

    public class ListMsgBox : Form
    {
        private readonly ListBox m_lstLines;

        /// <summary>A dialog listing the lines, with the caption as its title; OK closes it.</summary>
        public ListMsgBox(string[] a_strLines, string a_strCaption)
        {
            Text = a_strCaption ?? "";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 260);

            m_lstLines = new ListBox();
            m_lstLines.Name = "lstLines";
            m_lstLines.Location = new Point(12, 12);
            m_lstLines.Size = new Size(396, 196);
            m_lstLines.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            m_lstLines.HorizontalScrollbar = true;
            m_lstLines.IntegralHeight = false;
            if (a_strLines != null)
            {
                foreach (string strLine in a_strLines)
                    m_lstLines.Items.Add(strLine ?? "");
            }

            Button btnOk = new Button();
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Size = new Size(80, 26);
            btnOk.Location = new Point(ClientSize.Width - 92, ClientSize.Height - 38);
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.Add(m_lstLines);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            CancelButton = btnOk;
        }
    }
}
