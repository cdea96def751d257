// Stand-in for DalleRex.CommonLib's SystemSettings: the host program's settings that plug-ins read,
// here which kind of application the host runs as (a client, or the remote database server).
using System;

namespace DalleRex.CommonLib
{
    public class SystemSettings
    {
        public enum AppType
        {
            Client,
            BinocularsServer,
        }

        private static readonly SystemSettings s_objInstance = new SystemSettings();

        private SystemSettings()
        {
            Application = AppType.Client;
        }

        public static SystemSettings Instance
        {
            get { return s_objInstance; }
        }

        /// <summary>How the host runs (set by the host; Client unless it is the server).</summary>
        public AppType Application { get; set; }
    }
}
