// Stand-in for DalleRex.DataBaseLibrary's LoadSiteFrm: a dialog that lists the site setup files
// ("*.setup.xml") of the database folder and returns the path of the one the user picks.
using System;
using System.IO;
using System.Windows.Forms;

namespace DalleRex.DataBaseLibrary
{
    public class LoadSiteFrm : Form
    {
        private readonly string m_strLoggerFamily;
        private readonly ListBox m_lstSites = new ListBox();
        private readonly Button m_btnOK = new Button();
        private readonly Button m_btnCancel = new Button();
        private string[] m_strFiles = new string[0];

        public LoadSiteFrm(string a_strLoggerFamily)
        {
            m_strLoggerFamily = a_strLoggerFamily;
            Text = "Load Site";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 300);

            m_lstSites.SetBounds(10, 10, 300, 240);
            m_lstSites.DoubleClick += (s, e) => { if (m_lstSites.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
            m_btnOK.Text = "OK";
            m_btnOK.SetBounds(150, 262, 75, 26);
            m_btnOK.DialogResult = DialogResult.OK;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.SetBounds(235, 262, 75, 26);
            m_btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { m_lstSites, m_btnOK, m_btnCancel });
            AcceptButton = m_btnOK;
            CancelButton = m_btnCancel;
        }

        /// <summary>
        /// Shows the setup files of the folder (the first site of this dialog's logger family selected).
        /// True with the chosen file's path; false on cancel or when nothing was chosen.
        /// </summary>
        public bool GetSite(ref string a_strFilePath, string a_strDataBaseDirectory)
        {
            if (Directory.Exists(a_strDataBaseDirectory))
                m_strFiles = Directory.GetFiles(a_strDataBaseDirectory, "*" + DataBase.SetupSuffix);
            Array.Sort(m_strFiles, StringComparer.OrdinalIgnoreCase);
            foreach (string strFile in m_strFiles)
            {
                string strName = Path.GetFileName(strFile);
                m_lstSites.Items.Add(strName.Substring(0, strName.Length - DataBase.SetupSuffix.Length));
                if (m_lstSites.SelectedIndex < 0 && m_strLoggerFamily != null && FamilyOf(strFile) == m_strLoggerFamily)
                    m_lstSites.SelectedIndex = m_lstSites.Items.Count - 1;
            }
            if (m_lstSites.SelectedIndex < 0 && m_lstSites.Items.Count > 0)
                m_lstSites.SelectedIndex = 0;

            bool blnChosen = ShowDialog() == DialogResult.OK && m_lstSites.SelectedIndex >= 0;
            if (blnChosen)
                a_strFilePath = m_strFiles[m_lstSites.SelectedIndex];
            Dispose();
            return blnChosen;
        }

        private static string FamilyOf(string a_strFile)
        {
            try
            {
                System.Xml.XmlDocument objDoc = new System.Xml.XmlDocument();
                objDoc.Load(a_strFile);
                System.Xml.XmlElement objLogger = DataBase.FindLoggerElement(objDoc);
                return objLogger == null ? null : objLogger.GetAttribute("LoggerFamily");
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
