// SKELETON: stand-in declarations for DalleRex.DataBaseLibrary (to be filled in)
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.PlugIn;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.DataBaseLibrary
{
    public partial class DataBase
    {
            public string DataBaseLocation { get; set; }
            public DatabaseManager Manager { get; set; }
            public PWObject FindObject(string a_strName, ObjectType a_enType, object a_objParent, bool a_blnFlag) { throw new NotImplementedException(); }
            public LoggerConfig GetConfigData(PWObject a_objPWObject, bool a_blnFlag) { throw new NotImplementedException(); }
            public object GetConfigData(PWObject a_objPWObject, Type a_objConfigType) { throw new NotImplementedException(); }
            public object GetConfigData(string a_strFilePath, LoggerConfig a_objConfig) { throw new NotImplementedException(); }
            public void SetConfigData(LoggerConfig a_objConfig) { throw new NotImplementedException(); }
            public void AddLoggingFunction(LoggingFunction a_objLoggingFunction, bool a_blnFlag) { throw new NotImplementedException(); }
            public void AddEventData(EventData a_objEventData, bool a_blnFlag) { throw new NotImplementedException(); }
            public event BuildDatabaseFinishEventHandler OnBuildDatabaseFinishEventHandler;
            public event RenamePWObjectEventHandler OnRenamePWObjectEventHandler;
            public event RemovePWObjectEventHandler OnRemovePWObjectEventHandler;
    }

    public partial class DatabaseManager
    {
            public static bool IsValidName(string a_strName) { throw new NotImplementedException(); }
            public ArrayList LookUpFamilySites(string a_strLoggerFamily) { throw new NotImplementedException(); }
    }

    public partial class LoadSiteFrm : System.Windows.Forms.Form
    {
            public LoadSiteFrm(string a_strLoggerFamily) { }
            public bool GetSite(ref string a_strFilePath, string a_strDataBaseDirectory) { throw new NotImplementedException(); }
    }

    public interface IRemoteDatabaseServer
    {
            void Register(IRemoteDatabaseClient a_objClient);
            void SaveLogData(string a_strSiteName, LoggingFunction a_objData);
            bool SaveEventData(string a_strSiteName, EventData a_objData);
            bool SaveSite(XmlDocument a_objDoc);
    }

    public interface IRemoteDatabaseClient
    {
            string LoggerFamily { get; }
            bool Program(XmlDocument doc, bool programLocal);
            bool Readback(XmlDocument doc, bool programLocal);
    }

    public delegate void BuildDatabaseFinishEventHandler(object sender, DataBaseBuildEventArgs e);

    public partial class DataBaseBuildEventArgs : EventArgs
    {
    }

    public delegate void RenamePWObjectEventHandler(object sender, RenamePWObjectEventArgs e);

    public partial class RenamePWObjectEventArgs : EventArgs
    {
            public string OldName { get; set; }
            public PWObject PWObject { get; set; }
    }

    public delegate void RemovePWObjectEventHandler(object sender, PWObjectEventArgs e);

    public partial class PWObjectEventArgs : EventArgs
    {
            public PWObject PWObject { get; set; }
    }

}
