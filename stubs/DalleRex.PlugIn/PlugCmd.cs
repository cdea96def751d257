// Stand-in for DalleRex.PlugIn's PlugCmd and HostAppInfo: a command sent through the host to a plug-in
// (or, with an empty target, to the host itself), and the host information a plug-in asks for.

namespace DalleRex.PlugIn
{
    /// <summary>
    /// A command from a plug-in (Source) to the plug-in whose PlugID is Target; an empty Target means the host.
    /// The receiver answers through ArgOut.
    /// </summary>
    public class PlugCmd
    {
        public PlugCmd(IPlugBI a_objSource, string a_strTarget, string a_strCmd, object a_objArgIn)
        {
            Source = a_objSource;
            Target = a_strTarget ?? "";
            Cmd = a_strCmd;
            ArgIn = a_objArgIn;
        }

        public IPlugBI Source { get; private set; }
        public string Target { get; private set; }
        public string Cmd { get; private set; }
        public object ArgIn { get; private set; }
        public object ArgOut { get; set; }
    }

    /// <summary>What the host offers its plug-ins: the site database (a DataBaseLibrary.DataBase).</summary>
    public class HostAppInfo
    {
        public object Database { get; set; }
    }
}
