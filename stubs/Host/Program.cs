// Stand-in for the host program's start-up: reads the start switches and runs the main window.
//   --database <dir>   folder of the site database (default <data folder>/Database)
//   --server           run as the database server (the plug-ins save through the host's remote database)
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("PrimeLogUI.Tests")]

namespace PrimeLogHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string strDatabase = null;
            bool blnServer = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--database" && i + 1 < args.Length)
                    strDatabase = args[++i];
                else if (args[i] == "--server")
                    blnServer = true;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new HostForm(strDatabase, blnServer));
        }
    }
}
