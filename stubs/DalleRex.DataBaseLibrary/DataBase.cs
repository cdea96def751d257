// Stand-in for DalleRex.DataBaseLibrary's DataBase: a site database kept as plain files in one folder
// (DataBaseLocation). Per site: "<site>.setup.xml" (the setup written by LoggerConfig.CreateXmlDoc),
// "<site>.data.csv" (logged readings) and "<site>.events.csv" (logger events).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using DalleRex.CommonData;
using Valmebex.Utilities;

namespace DalleRex.DataBaseLibrary
{
    public class DataBase
    {
        public const string SetupSuffix = ".setup.xml";
        public const string DataSuffix = ".data.csv";
        public const string EventsSuffix = ".events.csv";

        private readonly Hashtable m_objConfigTypes = new Hashtable();   // logger family -> LoggerConfig subclass
        private readonly object m_objFileLock = new object();

        public DataBase()
        {
            DataBaseLocation = Path.Combine(ConfigFile.DataFolder, "Database");
            Manager = new DatabaseManager(this);
        }

        /// <summary>The folder that holds the site files.</summary>
        public string DataBaseLocation { get; set; }

        public DatabaseManager Manager { get; private set; }

        public event BuildDatabaseFinishEventHandler OnBuildDatabaseFinishEventHandler;
        public event RenamePWObjectEventHandler OnRenamePWObjectEventHandler;
        public event RemovePWObjectEventHandler OnRemovePWObjectEventHandler;

        /// <summary>Raised after any site was added, saved, renamed or removed (may come from a worker thread).</summary>
        public event EventHandler SitesChanged;

        /// <summary>Makes sure the folder exists and announces that the database is built.</summary>
        public void Open()
        {
            Directory.CreateDirectory(DataBaseLocation);
            if (OnBuildDatabaseFinishEventHandler != null)
                OnBuildDatabaseFinishEventHandler(this, new DataBaseBuildEventArgs());
            RaiseSitesChanged();
        }

        /// <summary>Tells the database which config class holds the setups of a logger family.</summary>
        public void RegisterConfigType(string a_strLoggerFamily, Type a_objConfigType)
        {
            m_objConfigTypes[a_strLoggerFamily] = a_objConfigType;
        }

        /// <summary>The config class registered for a family, or null.</summary>
        public Type GetConfigType(string a_strLoggerFamily)
        {
            return a_strLoggerFamily == null ? null : m_objConfigTypes[a_strLoggerFamily] as Type;
        }

        /// <summary>Every site of the folder (a setup file that names its logger family), sorted by name.</summary>
        public ArrayList GetSites()
        {
            ArrayList objSites = new ArrayList();
            if (!Directory.Exists(DataBaseLocation))
                return objSites;
            string[] strFiles = Directory.GetFiles(DataBaseLocation, "*" + SetupSuffix);
            Array.Sort(strFiles, StringComparer.OrdinalIgnoreCase);
            foreach (string strFile in strFiles)
            {
                PWObject objSite = ReadSite(strFile);
                if (objSite != null)
                    objSites.Add(objSite);
            }
            return objSites;
        }

        /// <summary>The site of that name (names compare without case), or null.</summary>
        public PWObject FindObject(string a_strName, ObjectType a_enType, object a_objParent, bool a_blnFlag)
        {
            string strFile = FindSetupFile(a_strName);
            return strFile == null ? null : ReadSite(strFile);
        }

        /// <summary>The site's stored setup, loaded into a new config of the class registered for its family; null if unknown.</summary>
        public LoggerConfig GetConfigData(PWObject a_objPWObject, bool a_blnFlag)
        {
            if (a_objPWObject == null)
                return null;
            Type objType = GetConfigType(a_objPWObject.LoggerFamily);
            if (objType == null)
                return null;
            return GetConfigData(a_objPWObject, objType) as LoggerConfig;
        }

        /// <summary>The site's stored setup loaded into a new object of the given config class; null if the site has none.</summary>
        public object GetConfigData(PWObject a_objPWObject, Type a_objConfigType)
        {
            if (a_objPWObject == null)
                return null;
            string strFile = FindSetupFile(a_objPWObject.Name);
            if (strFile == null)
                return null;
            LoggerConfig objConfig = (LoggerConfig)Activator.CreateInstance(a_objConfigType);
            objConfig.LoadXMLData(LoadDocument(strFile));
            return objConfig;
        }

        /// <summary>
        /// Loads a setup file into the given config and returns it. Null when the file names no logger family
        /// or a family whose registered config class is not the given config's class.
        /// </summary>
        public object GetConfigData(string a_strFilePath, LoggerConfig a_objConfig)
        {
            XmlDocument objDoc = LoadDocument(a_strFilePath);
            XmlElement objLogger = FindLoggerElement(objDoc);
            if (objLogger == null)
                return null;
            Type objType = GetConfigType(objLogger.GetAttribute("LoggerFamily"));
            if (objType != null && !objType.IsInstanceOfType(a_objConfig))
                return null;
            a_objConfig.LoadXMLData(objDoc);
            return a_objConfig;
        }

        /// <summary>Stores a setup as "&lt;SiteName&gt;.setup.xml", adding the site when it is new.</summary>
        public void SetConfigData(LoggerConfig a_objConfig)
        {
            XmlDocument objDoc = a_objConfig.CreateXmlDoc();
            XmlElement objLogger = FindLoggerElement(objDoc);
            if (objLogger != null && objLogger.GetAttribute("LoggerFamily") != "")
                RegisterConfigType(objLogger.GetAttribute("LoggerFamily"), a_objConfig.GetType());
            StoreSetup(objDoc, a_objConfig.SiteName);
        }

        /// <summary>Stores a setup document under the site name it carries; false when it names no valid site.</summary>
        public bool SaveSite(XmlDocument a_objDoc)
        {
            XmlElement objLogger = FindLoggerElement(a_objDoc);
            if (objLogger == null || !DatabaseManager.IsValidName(objLogger.GetAttribute("SiteName")))
                return false;
            StoreSetup(a_objDoc, objLogger.GetAttribute("SiteName"));
            return true;
        }

        /// <summary>Appends the readings of a logging function to "&lt;SiteName&gt;.data.csv": time, channel, readings type, value, units.</summary>
        public void AddLoggingFunction(LoggingFunction a_objLoggingFunction, bool a_blnFlag)
        {
            StringBuilder objLines = new StringBuilder();
            string strUnits = a_objLoggingFunction.Units == null ? "" : a_objLoggingFunction.Units.ShortDescription;
            for (int i = 0; i < a_objLoggingFunction.Values.Count; i++)
            {
                objLines.AppendLine(CsvLine(
                    FormatTime((DateTime)a_objLoggingFunction.TimeStamps[i]),
                    a_objLoggingFunction.ChannelName,
                    a_objLoggingFunction.ReadingsType.ToString(),
                    Convert.ToDouble(a_objLoggingFunction.Values[i]).ToString("R", CultureInfo.InvariantCulture),
                    strUnits));
            }
            AppendToSiteFile(a_objLoggingFunction.SiteName, DataSuffix, objLines.ToString());
        }

        /// <summary>Appends the events of an event block to "&lt;SiteName&gt;.events.csv": time, event type, channel, state, value.</summary>
        public void AddEventData(EventData a_objEventData, bool a_blnFlag)
        {
            StringBuilder objLines = new StringBuilder();
            foreach (EventDataBlock objBlock in a_objEventData.EventDataBlocks)
            foreach (EventEntry objEntry in objBlock.EventDataEntries)
            {
                string strChannel = "", strState = "", strValue = "";
                if (objEntry is ThresholdEventEntry)
                {
                    ThresholdEventEntry objThreshold = (ThresholdEventEntry)objEntry;
                    strChannel = objThreshold.Channel;
                    strState = objThreshold.EventState.ToString();
                    strValue = objThreshold.Value.ToString("R", CultureInfo.InvariantCulture);
                }
                else if (objEntry is ChangeOfStateEventEntry)
                {
                    strChannel = ((ChangeOfStateEventEntry)objEntry).Channel;
                    strState = ((ChangeOfStateEventEntry)objEntry).EventState.ToString();
                }
                else if (objEntry is SystemEventEntry)
                {
                    strState = ((SystemEventEntry)objEntry).EventState.ToString();
                    strValue = ((SystemEventEntry)objEntry).OutputIndex.ToString(CultureInfo.InvariantCulture);
                }
                else if (objEntry is DataLoggingEventEntry)
                {
                    strState = ((DataLoggingEventEntry)objEntry).EventState.ToString();
                }
                objLines.AppendLine(CsvLine(FormatTime(objEntry.EventTime), objEntry.EventType.ToString(), strChannel, strState, strValue));
            }
            AppendToSiteFile(a_objEventData.SiteName, EventsSuffix, objLines.ToString());
        }

        /// <summary>Renames a site: its files, and the SiteName in its setup. False when the new name is invalid or taken.</summary>
        public bool RenameSite(string a_strOldName, string a_strNewName)
        {
            string strOldFile = FindSetupFile(a_strOldName);
            if (strOldFile == null || !DatabaseManager.IsValidName(a_strNewName))
                return false;
            string strOldName = Path.GetFileName(strOldFile);
            strOldName = strOldName.Substring(0, strOldName.Length - SetupSuffix.Length);
            string strFound = FindSetupFile(a_strNewName);
            if (strFound != null && strFound != strOldFile)
                return false;

            lock (m_objFileLock)
            {
                XmlDocument objDoc = LoadDocument(strOldFile);
                XmlElement objLogger = FindLoggerElement(objDoc);
                if (objLogger != null)
                    objLogger.SetAttribute("SiteName", a_strNewName);
                File.Delete(strOldFile);
                objDoc.Save(SitePath(a_strNewName, SetupSuffix));
                foreach (string strSuffix in new string[] { DataSuffix, EventsSuffix })
                {
                    if (File.Exists(SitePath(strOldName, strSuffix)))
                        File.Move(SitePath(strOldName, strSuffix), SitePath(a_strNewName, strSuffix));
                }
            }
            if (OnRenamePWObjectEventHandler != null)
                OnRenamePWObjectEventHandler(this, new RenamePWObjectEventArgs(strOldName, FindObject(a_strNewName, ObjectType.Site, null, false)));
            RaiseSitesChanged();
            return true;
        }

        /// <summary>Removes a site and deletes its files. False when there is no such site.</summary>
        public bool RemoveSite(string a_strName)
        {
            PWObject objSite = FindObject(a_strName, ObjectType.Site, null, false);
            if (objSite == null)
                return false;
            lock (m_objFileLock)
            {
                string strFile = FindSetupFile(a_strName);
                string strName = Path.GetFileName(strFile);
                strName = strName.Substring(0, strName.Length - SetupSuffix.Length);
                File.Delete(strFile);
                foreach (string strSuffix in new string[] { DataSuffix, EventsSuffix })
                {
                    if (File.Exists(SitePath(strName, strSuffix)))
                        File.Delete(SitePath(strName, strSuffix));
                }
            }
            if (OnRemovePWObjectEventHandler != null)
                OnRemovePWObjectEventHandler(this, new PWObjectEventArgs(objSite));
            RaiseSitesChanged();
            return true;
        }

        #region Private helpers

        private void StoreSetup(XmlDocument a_objDoc, string a_strSiteName)
        {
            lock (m_objFileLock)
            {
                Directory.CreateDirectory(DataBaseLocation);
                string strFile = FindSetupFile(a_strSiteName);   // keeps the stored spelling of an existing site
                a_objDoc.Save(strFile ?? SitePath(a_strSiteName, SetupSuffix));
            }
            RaiseSitesChanged();
        }

        private void AppendToSiteFile(string a_strSiteName, string a_strSuffix, string a_strText)
        {
            lock (m_objFileLock)
            {
                Directory.CreateDirectory(DataBaseLocation);
                File.AppendAllText(SitePath(a_strSiteName, a_strSuffix), a_strText);
            }
        }

        private void RaiseSitesChanged()
        {
            if (SitesChanged != null)
                SitesChanged(this, EventArgs.Empty);
        }

        private string SitePath(string a_strSiteName, string a_strSuffix)
        {
            return Path.Combine(DataBaseLocation, a_strSiteName + a_strSuffix);
        }

        /// <summary>The setup file of a site, its name compared without case; null if none.</summary>
        private string FindSetupFile(string a_strName)
        {
            if (string.IsNullOrEmpty(a_strName) || !Directory.Exists(DataBaseLocation))
                return null;
            foreach (string strFile in Directory.GetFiles(DataBaseLocation, "*" + SetupSuffix))
            {
                if (string.Equals(Path.GetFileName(strFile), a_strName + SetupSuffix, StringComparison.OrdinalIgnoreCase))
                    return strFile;
            }
            return null;
        }

        /// <summary>The site a setup file describes (name from the file name), or null when it names no logger family.</summary>
        private static PWObject ReadSite(string a_strFile)
        {
            XmlElement objLogger;
            try
            {
                objLogger = FindLoggerElement(LoadDocument(a_strFile));
            }
            catch (XmlException)
            {
                return null;
            }
            if (objLogger == null)
                return null;
            string strName = Path.GetFileName(a_strFile);
            strName = strName.Substring(0, strName.Length - SetupSuffix.Length);
            return new PWObject(strName, objLogger.GetAttribute("PhoneNumber"), objLogger.GetAttribute("LoggerFamily"), ObjectType.Site);
        }

        private static XmlDocument LoadDocument(string a_strFile)
        {
            XmlDocument objDoc = new XmlDocument();
            objDoc.Load(a_strFile);
            return objDoc;
        }

        /// <summary>The element of a setup document that carries the logger's LoggerFamily, PhoneNumber and SiteName, or null.</summary>
        internal static XmlElement FindLoggerElement(XmlDocument a_objDoc)
        {
            return a_objDoc.SelectSingleNode("//*[@LoggerFamily]") as XmlElement;
        }

        private static string FormatTime(DateTime a_dtTime)
        {
            return a_dtTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private static string CsvLine(params string[] a_strFields)
        {
            for (int i = 0; i < a_strFields.Length; i++)
            {
                string strField = a_strFields[i] ?? "";
                if (strField.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                    strField = "\"" + strField.Replace("\"", "\"\"") + "\"";
                a_strFields[i] = strField;
            }
            return string.Join(",", a_strFields);
        }

        #endregion
    }

    public delegate void BuildDatabaseFinishEventHandler(object sender, DataBaseBuildEventArgs e);

    /// <summary>Raised when the database has been opened.</summary>
    public class DataBaseBuildEventArgs : EventArgs
    {
    }

    public delegate void RenamePWObjectEventHandler(object sender, RenamePWObjectEventArgs e);

    /// <summary>A site was renamed: its old name and the site under its new name.</summary>
    public class RenamePWObjectEventArgs : EventArgs
    {
        public RenamePWObjectEventArgs(string a_strOldName, PWObject a_objPWObject)
        {
            OldName = a_strOldName;
            PWObject = a_objPWObject;
        }

        public string OldName { get; private set; }
        public PWObject PWObject { get; private set; }
    }

    public delegate void RemovePWObjectEventHandler(object sender, PWObjectEventArgs e);

    /// <summary>A site was removed.</summary>
    public class PWObjectEventArgs : EventArgs
    {
        public PWObjectEventArgs(PWObject a_objPWObject)
        {
            PWObject = a_objPWObject;
        }

        public PWObject PWObject { get; private set; }
    }
}
