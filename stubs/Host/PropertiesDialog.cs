// Stand-in for the host program's Properties dialog: one tab per property page of every plug-in.
// OK applies each page through the plug-in that gave it; Cancel discards the pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalleRex.PlugIn;

namespace PrimeLogHost
{
    internal class PropertiesDialog : Form
    {
        private readonly HostForm m_objHost;
        private readonly List<KeyValuePair<IPlugBI, PWTabPage>> m_objPages = new List<KeyValuePair<IPlugBI, PWTabPage>>();

        public PropertiesDialog(HostForm a_objHost)
        {
            m_objHost = a_objHost;
            Text = "Properties";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            TabControl objTabs = new TabControl();
            objTabs.Dock = DockStyle.Fill;
            Size objLargest = new Size(360, 240);
            foreach (IPlugBI objPlugIn in a_objHost.PlugIns)
            {
                PWTabPage[] objPages = null;
                try
                {
                    objPages = objPlugIn.PropertyPages;
                }
                catch (Exception ex)
                {
                    a_objHost.ReportError(objPlugIn.Name + " property pages", ex);
                }
                if (objPages == null)
                    continue;
                foreach (PWTabPage objPage in objPages)
                {
                    TabPage objTab = new TabPage(objPage.Text);
                    objTab.AutoScroll = true;
                    if (objPage.PropertyPageControl != null)
                    {
                        objPage.PropertyPageControl.Location = new Point(8, 8);
                        objTab.Controls.Add(objPage.PropertyPageControl);
                        objLargest = new Size(Math.Max(objLargest.Width, objPage.PropertyPageControl.Width + 16),
                                              Math.Max(objLargest.Height, objPage.PropertyPageControl.Height + 16));
                    }
                    objTabs.TabPages.Add(objTab);
                    m_objPages.Add(new KeyValuePair<IPlugBI, PWTabPage>(objPlugIn, objPage));
                }
            }

            Panel objButtons = new Panel();
            objButtons.Dock = DockStyle.Bottom;
            objButtons.Height = 40;
            Button objOK = new Button();
            objOK.Text = "OK";
            objOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Button objCancel = new Button();
            objCancel.Text = "Cancel";
            objCancel.DialogResult = DialogResult.Cancel;
            objCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            objOK.Click += OK_Click;
            objButtons.Controls.Add(objOK);
            objButtons.Controls.Add(objCancel);
            AcceptButton = objOK;
            CancelButton = objCancel;

            Controls.Add(objTabs);
            Controls.Add(objButtons);
            ClientSize = new Size(objLargest.Width + 16, objLargest.Height + 40 + 40);
            objCancel.SetBounds(ClientSize.Width - 90, 8, 80, 26);
            objOK.SetBounds(ClientSize.Width - 180, 8, 80, 26);
        }

        /// <summary>Applies every page through its plug-in's ApplyProperties, then closes.</summary>
        private void OK_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<IPlugBI, PWTabPage> objPage in m_objPages)
            {
                try
                {
                    objPage.Key.ApplyProperties(this, new PlugInPropertiesEventArgs(objPage.Value));
                }
                catch (Exception ex)
                {
                    m_objHost.ReportError(objPage.Key.Name + " ApplyProperties", ex);
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
