// Stand-in for DalleRex.DataBaseLibrary's remote database contract: the server side that stores sites,
// logged data and events for the plug-ins, and the client side (a plug-in) the server can ask to program
// or read back a logger from a setup document.
using System.Xml;
using DalleRex.CommonData;

namespace DalleRex.DataBaseLibrary
{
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
}
