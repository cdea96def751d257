// Stand-in for the remote database server the host offers in server mode (--server): the plug-ins save
// sites, logged data and events through it into the host's own DataBase, and register themselves as
// clients the server can ask to program a logger from a setup document.
using System.Collections.Generic;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;

namespace PrimeLogHost
{
    internal class RemoteDatabaseServer : IRemoteDatabaseServer
    {
        private readonly DataBase m_objDataBase;
        private readonly List<IRemoteDatabaseClient> m_objClients = new List<IRemoteDatabaseClient>();

        public RemoteDatabaseServer(DataBase a_objDataBase)
        {
            m_objDataBase = a_objDataBase;
        }

        public void Register(IRemoteDatabaseClient a_objClient)
        {
            if (!m_objClients.Contains(a_objClient))
                m_objClients.Add(a_objClient);
        }

        public void SaveLogData(string a_strSiteName, LoggingFunction a_objData)
        {
            a_objData.SiteName = a_strSiteName;
            m_objDataBase.AddLoggingFunction(a_objData, false);
        }

        public bool SaveEventData(string a_strSiteName, EventData a_objData)
        {
            a_objData.SiteName = a_strSiteName;
            m_objDataBase.AddEventData(a_objData, false);
            return true;
        }

        /// <summary>Stores the setup document as "&lt;site&gt;.setup.xml" in the database.</summary>
        public bool SaveSite(XmlDocument a_objDoc)
        {
            return m_objDataBase.SaveSite(a_objDoc);
        }

        /// <summary>Asks each registered client of the setup's logger family to program from it; returns how many were asked.</summary>
        public int Program(XmlDocument a_objDoc)
        {
            XmlElement objLogger = a_objDoc.SelectSingleNode("//*[@LoggerFamily]") as XmlElement;
            string strFamily = objLogger == null ? null : objLogger.GetAttribute("LoggerFamily");
            int intAsked = 0;
            foreach (IRemoteDatabaseClient objClient in m_objClients.ToArray())
            {
                if (objClient.LoggerFamily == strFamily)
                {
                    objClient.Program(a_objDoc, true);
                    intAsked++;
                }
            }
            return intAsked;
        }
    }
}
