// Stand-in for Valmebex.Utilities' ConfigFile: the application's settings file (or the one in a given folder),
// an XML file with one element per section and one attribute per key. Every setter saves the file at once.
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Valmebex.Utilities
{
    public class ConfigFile
    {
        private const string FILE_NAME = "Settings.config";
        private static readonly object s_objLock = new object();
        private readonly string m_strFile;

        /// <summary>
        /// The folder of this application's data (settings, logs, simulated loggers, default database):
        /// the environment variable PRIMELOG_HOME, else LocalApplicationData/PrimeLog.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                string strFolder = Environment.GetEnvironmentVariable("PRIMELOG_HOME");
                if (string.IsNullOrEmpty(strFolder))
                    strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrimeLog");
                Directory.CreateDirectory(strFolder);
                return strFolder;
            }
        }

        public ConfigFile() : this(DataFolder) { }

        public ConfigFile(string a_strDirectory)
        {
            m_strFile = Path.Combine(a_strDirectory, FILE_NAME);
        }

        public byte GetByte(string a_strSection, string a_strKey, byte a_bytDefault)
        {
            string strValue = Read(a_strSection, a_strKey);
            byte bytValue;
            return strValue != null && byte.TryParse(strValue, out bytValue) ? bytValue : a_bytDefault;
        }

        public string GetString(string a_strSection, string a_strKey, string a_strDefault)
        {
            return Read(a_strSection, a_strKey) ?? a_strDefault;
        }

        public bool GetBoolean(string a_strSection, string a_strKey, bool a_blnDefault)
        {
            string strValue = Read(a_strSection, a_strKey);
            bool blnValue;
            return strValue != null && bool.TryParse(strValue, out blnValue) ? blnValue : a_blnDefault;
        }

        public double GetDouble(string a_strSection, string a_strKey, double a_dblDefault)
        {
            string strValue = Read(a_strSection, a_strKey);
            double dblValue;
            return strValue != null && double.TryParse(strValue, NumberStyles.Float, CultureInfo.CurrentCulture, out dblValue) ? dblValue : a_dblDefault;
        }

        public void SetByte(string a_strSection, string a_strKey, byte a_bytValue)
        {
            SetString(a_strSection, a_strKey, a_bytValue.ToString());
        }

        public void SetString(string a_strSection, string a_strKey, string a_strValue)
        {
            Change(a_strSection, delegate(XmlElement objSection) { objSection.SetAttribute(XmlConvert.EncodeLocalName(a_strKey), a_strValue ?? ""); });
        }

        public void SetBoolean(string a_strSection, string a_strKey, bool a_blnValue)
        {
            SetString(a_strSection, a_strKey, a_blnValue.ToString());
        }

        public bool AttributeExists(string a_strSection, string a_strKey)
        {
            return Read(a_strSection, a_strKey) != null;
        }

        /// <summary>
        /// The child elements of a section, or null when the section does not exist.
        /// </summary>
        public XmlNodeList GetXMLChildNodes(string a_strSection)
        {
            lock (s_objLock)
            {
                XmlElement objSection = FindSection(Load(), a_strSection);
                return objSection == null ? null : objSection.SelectNodes("*");
            }
        }

        public void RemoveXMLChildNodes(string a_strSection)
        {
            Change(a_strSection, delegate(XmlElement objSection)
            {
                foreach (XmlNode objNode in objSection.SelectNodes("*"))
                    objSection.RemoveChild(objNode);
            });
        }

        public void AddXMLChildNode(string a_strSection, string a_strNodeName, string[] a_strNames, string[] a_strValues)
        {
            Change(a_strSection, delegate(XmlElement objSection)
            {
                XmlElement objChild = objSection.OwnerDocument.CreateElement(XmlConvert.EncodeLocalName(a_strNodeName));
                for (int i = 0; i < a_strNames.Length; i++)
                    objChild.SetAttribute(a_strNames[i], a_strValues[i] ?? "");
                objSection.AppendChild(objChild);
            });
        }

        private string Read(string a_strSection, string a_strKey)
        {
            lock (s_objLock)
            {
                XmlElement objSection = FindSection(Load(), a_strSection);
                if (objSection == null)
                    return null;
                XmlAttribute objAttribute = objSection.Attributes[XmlConvert.EncodeLocalName(a_strKey)];
                return objAttribute == null ? null : objAttribute.Value;
            }
        }

        private void Change(string a_strSection, Action<XmlElement> a_objChange)
        {
            lock (s_objLock)
            {
                XmlDocument objDoc = Load();
                XmlElement objSection = FindSection(objDoc, a_strSection);
                if (objSection == null)
                    objSection = (XmlElement)objDoc.DocumentElement.AppendChild(objDoc.CreateElement(XmlConvert.EncodeLocalName(a_strSection)));
                a_objChange(objSection);
                Directory.CreateDirectory(Path.GetDirectoryName(m_strFile));
                objDoc.Save(m_strFile);
            }
        }

        private static XmlElement FindSection(XmlDocument a_objDoc, string a_strSection)
        {
            return a_objDoc.DocumentElement[XmlConvert.EncodeLocalName(a_strSection)];
        }

        private XmlDocument Load()
        {
            XmlDocument objDoc = new XmlDocument();
            if (File.Exists(m_strFile))
                objDoc.Load(m_strFile);
            else
                objDoc.AppendChild(objDoc.CreateElement("configuration"));
            return objDoc;
        }
    }
}
