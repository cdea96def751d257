// SKELETON: stand-in declarations for Valmebex.Utilities (to be filled in)
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;

namespace Valmebex.Utilities
{
    public partial class ResourceManagerEx : System.Resources.ResourceManager
    {
            public ResourceManagerEx(string a_strBaseName, Assembly a_objAssembly) { }
            public static Icon GetIcon(string a_strName, Assembly a_objAssembly) { throw new NotImplementedException(); }
    }

    public partial class ConfigFile
    {
            public ConfigFile() { }
            // Shared contract: the folder of this application's data (settings, logs, simulated loggers, default database),
            // from the environment variable PRIMELOG_HOME, else <LocalApplicationData>/PrimeLog.
            public static string DataFolder { get { throw new NotImplementedException(); } }
            public ConfigFile(string a_strDirectory) { }
            public byte GetByte(string a_strSection, string a_strKey, byte a_bytDefault) { throw new NotImplementedException(); }
            public string GetString(string a_strSection, string a_strKey, string a_strDefault) { throw new NotImplementedException(); }
            public bool GetBoolean(string a_strSection, string a_strKey, bool a_blnDefault) { throw new NotImplementedException(); }
            public double GetDouble(string a_strSection, string a_strKey, double a_dblDefault) { throw new NotImplementedException(); }
            public void SetByte(string a_strSection, string a_strKey, byte a_bytValue) { throw new NotImplementedException(); }
            public void SetString(string a_strSection, string a_strKey, string a_strValue) { throw new NotImplementedException(); }
            public void SetBoolean(string a_strSection, string a_strKey, bool a_blnValue) { throw new NotImplementedException(); }
            public bool AttributeExists(string a_strSection, string a_strKey) { throw new NotImplementedException(); }
            public XmlNodeList GetXMLChildNodes(string a_strSection) { throw new NotImplementedException(); }
            public void RemoveXMLChildNodes(string a_strSection) { throw new NotImplementedException(); }
            public void AddXMLChildNode(string a_strSection, string a_strNodeName, string[] a_strNames, string[] a_strValues) { throw new NotImplementedException(); }
    }

    public partial class ApplicationLog
    {
            public static ApplicationLog Instance { get; set; }
            public void Message(DateTime a_dtTime, string a_strLevel, string a_strMessage) { throw new NotImplementedException(); }
    }



}
