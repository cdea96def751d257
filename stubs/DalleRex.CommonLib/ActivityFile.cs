// Stand-in for DalleRex.CommonLib's ActivityFile: the modem activity log. Each SaveLog appends one line
//   date time <TAB> site <TAB> phone number <TAB> message <TAB> kind
// (date and time in the stored en-GB format; kind empty for plain steps) to FileName, by default
// <data folder>/Activity.log.
using System;
using System.IO;
using Valmebex.Utilities;

namespace DalleRex.CommonLib
{
    public enum enActivityMessage
    {
        AutoDialStateBegin,
        AutoDialStateEnd,
        Success,
        Failed,
        Abort,
    }

    public class ActivityFile
    {
        private static readonly ActivityFile s_objInstance = new ActivityFile();
        private readonly object m_objLock = new object();
        private string m_strFileName;

        private ActivityFile()
        {
        }

        public static ActivityFile Instance
        {
            get { return s_objInstance; }
        }

        /// <summary>The log file (default: Activity.log in the data folder).</summary>
        public string FileName
        {
            get
            {
                if (m_strFileName == null)
                    return Path.Combine(ConfigFile.DataFolder, "Activity.log");
                return m_strFileName;
            }
            set { m_strFileName = value; }
        }

        /// <summary>Logs a step of a site's call.</summary>
        public void SaveLog(string a_strSiteName, string a_strPhoneNumber, string a_strMessage)
        {
            WriteLine(a_strSiteName, a_strPhoneNumber, a_strMessage, "");
        }

        /// <summary>Logs a step of a site's call that has an outcome or marks a run's start or end.</summary>
        public void SaveLog(string a_strSiteName, string a_strPhoneNumber, string a_strMessage, enActivityMessage a_enMessage)
        {
            WriteLine(a_strSiteName, a_strPhoneNumber, a_strMessage, a_enMessage.ToString());
        }

        /// <summary>Logs an outcome for a site with no message text.</summary>
        public void SaveLog(string a_strSiteName, string a_strPhoneNumber, enActivityMessage a_enMessage)
        {
            WriteLine(a_strSiteName, a_strPhoneNumber, "", a_enMessage.ToString());
        }

        private void WriteLine(string a_strSiteName, string a_strPhoneNumber, string a_strMessage, string a_strKind)
        {
            string strLine = string.Join("\t", new string[]
            {
                DateTime.Now.ToString(new LanguageConversion().DateTimeFormat),
                Clean(a_strSiteName),
                Clean(a_strPhoneNumber),
                Clean(a_strMessage),
                a_strKind,
            });
            lock (m_objLock)
            {
                string strFile = FileName;
                string strFolder = Path.GetDirectoryName(strFile);
                if (!string.IsNullOrEmpty(strFolder))
                    Directory.CreateDirectory(strFolder);
                File.AppendAllText(strFile, strLine + Environment.NewLine);
            }
        }

        // Keeps one entry on one line with its columns apart.
        private static string Clean(string a_strText)
        {
            if (a_strText == null)
                return "";
            return a_strText.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").Trim();
        }
    }
}
