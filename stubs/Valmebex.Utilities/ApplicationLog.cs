// Stand-in for Valmebex.Utilities' ApplicationLog: appends time-stamped messages to Application.log in the data folder.
using System;
using System.IO;

namespace Valmebex.Utilities
{
    public class ApplicationLog
    {
        private static readonly ApplicationLog s_objInstance = new ApplicationLog();

        public static ApplicationLog Instance
        {
            get { return s_objInstance; }
        }

        public void Message(DateTime a_dtTime, string a_strLevel, string a_strMessage)
        {
            lock (this)
                File.AppendAllText(Path.Combine(ConfigFile.DataFolder, "Application.log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}{3}", a_dtTime, a_strLevel, a_strMessage, Environment.NewLine));
        }
    }
}
