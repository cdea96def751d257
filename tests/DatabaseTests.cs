/*
 * Drives the PrimeLog plug-in through its host and forms inside a TestEnvironment. The environment
 * supplies the local database, host form, AutoDial, a log of shown messages and an answer function
 * for dialogs. Private form fields are reached with Reflect.Field and buttons and menus are
 * clicked with PerformClick, so each test follows the user's path: open the Program form, load or
 * fill a setup, then save it to the local database or, in server mode, to an
 * IRemoteDatabaseServer. Setup data comes from ConfigTests.MakeLogger and
 * ConfigTests.PwplcmlSetup. Other tests send PlugCmd commands straight to Exec, or check how
 * database renames and removals reach the AutoDial list.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogUI;
using DalleRex.PrimeLogUI.Config;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class DatabaseTests
    {
        private static ProgramForm OpenProgramForm(TestEnvironment a_objEnv)
        {
            // Clicking the plug-in's "Program" menu item opens the form, and the plug-in keeps it
            // in frmProgram, so the form is read from there after the click.
            a_objEnv.PrimeLog.MenuItems.First(m => m.Text == "Program").PerformClick();
            return ((CLPrimeLog)a_objEnv.PrimeLog).frmProgram;
        }

        /// <summary>Stores the setup of ConfigTests' logger as the PrimeLog site "Mill Lane".</summary>
        private static void StoreMillLane(TestEnvironment a_objEnv)
        {
            PrimeLogConfig objConfig = new PrimeLogConfig();
            // The site name of the stored setup comes from the logger's SiteName.
            objConfig.SetSettings(ConfigTests.MakeLogger());
            a_objEnv.Database.SetConfigData(objConfig);
        }

        /// <summary>The Channels tab, then every channel and each of its logging functions, as the user picks them.</summary>
        private static void PickEveryChannelAndFunction(ProgramForm a_objForm)
        {
            // Tab index 1 is the Channels tab. Setting SelectedIndex on each combo runs its change
            // handlers, as a user's pick would.
            Reflect.Field<TabControl>(a_objForm, "tabControl1").SelectedIndex = 1;
            ComboBox objChannel = Reflect.Field<ComboBox>(a_objForm, "comboChannel"), objFunction = Reflect.Field<ComboBox>(a_objForm, "comboLoggingFunction");
            for (int i = 0; i < objChannel.Items.Count; i++)
            {
                objChannel.SelectedIndex = i;
                // The function combo's Items.Count is read again after each channel pick, because
                // its list belongs to the selected channel.
                for (int j = 0; j < objFunction.Items.Count; j++)
                    objFunction.SelectedIndex = j;
            }
        }

        [Fact]
        public void SaveConfig_StoresTheSetupAsASite()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                Reflect.Field<TextBox>(objForm, "textSiteName").Text = "Bridge Street";
                Reflect.Field<TextBox>(objForm, "textNotes").Text = "north bank";
                Reflect.Field<Button>(objForm, "buttonSaveConfig").PerformClick();

                // Messages records the text of each message shown during the test.
                Assert.Contains("Configuration saved.", objEnv.Messages);
                PWObject objSite = objEnv.Database.FindObject("Bridge Street", ObjectType.Site, null, true);
                Assert.Equal("PrimeLog", objSite.LoggerFamily);
                PrimeLogConfig objStored = (PrimeLogConfig)objEnv.Database.GetConfigData(objSite, false);
                Assert.Equal("north bank", objStored.Notes);

                // A name containing '/' is refused, and the site count stays at one.
                Reflect.Field<TextBox>(objForm, "textSiteName").Text = "North/South";
                Reflect.Field<Button>(objForm, "buttonSaveConfig").PerformClick();
                Assert.Contains("Invalid site name. The configuration was not saved.", objEnv.Messages);
                Assert.Single(objEnv.Database.GetSites());
            }
        }

        /// <summary>Answers the database's site picker with the site of that name.</summary>
        private static Func<Form, DialogResult> PickSite(string a_strName)
        {
            // The returned answer first selects the named site in the LoadSiteFrm list, then gives
            // every form, that one included, the default answer.
            return f =>
            {
                if (f is LoadSiteFrm)
                    Reflect.Field<ListBox>(f, "m_lstSites").SelectedItem = a_strName;
                return TestEnvironment.DefaultAnswer(f);
            };
        }

        [Fact]
        public void LoadConfig_FromTheDatabaseCopyOrAnOlderSetupFile()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                StoreMillLane(objEnv);
                // Setup files in the database folder named "<site>.setup.xml" are offered as sites
                // in the picker. "Junk" has a root that is not a setup.
                File.WriteAllText(Path.Combine(objEnv.Database.DataBaseLocation, "Old Mill.setup.xml"), ConfigTests.PwplcmlSetup);
                File.WriteAllText(Path.Combine(objEnv.Database.DataBaseLocation, "Junk.setup.xml"), "<Other />");
                ProgramForm objForm = OpenProgramForm(objEnv);
                TextBox objSiteName = Reflect.Field<TextBox>(objForm, "textSiteName");
                Button objLoad = Reflect.Field<Button>(objForm, "buttonLoadConfig");

                objLoad.PerformClick();   // the picker preselects the first PrimeLog site
                // The picker dialog's type name is logged in Messages when it is shown.
                Assert.Contains("LoadSiteFrm", objEnv.Messages);
                Assert.Equal("Mill Lane", objSiteName.Text);
                Assert.Equal("by the bridge", Reflect.Field<TextBox>(objForm, "textNotes").Text);
                PickEveryChannelAndFunction(objForm);   // its flow meter's event holds an output

                objEnv.Answer = PickSite("Old Mill");
                objLoad.PerformClick();
                Assert.Equal("Old Mill", objSiteName.Text);
                Assert.Equal("from the old program", Reflect.Field<TextBox>(objForm, "textNotes").Text);

                objEnv.Answer = PickSite("Junk");
                objLoad.PerformClick();
                // A file that fails to load leaves the form holding the setup loaded before it.
                Assert.Contains("The file is not a valid configuration.", objEnv.Messages);
                Assert.Equal("Old Mill", objSiteName.Text);
            }
        }

        [Fact]
        public void SiteTreeProgram_OpensTheProgramFormFilledFromTheSite()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                StoreMillLane(objEnv);
                TreeView objTree = Reflect.Field<TreeView>(objEnv.Host, "m_objSiteTree");
                // The site tree fills without blocking, so WaitFor polls until the stored site's
                // node appears.
                Assert.True(objEnv.WaitFor(() => objTree.Nodes.Find("Mill Lane", true).Length == 1));
                PWObject objSite = (PWObject)objTree.Nodes.Find("Mill Lane", true)[0].Tag;

                // BuildMenu is called directly with the site to build the context menu that a
                // right click would build.
                Reflect.Call(objTree, "BuildMenu", objSite);
                MenuItem objProgram = Reflect.Field<ContextMenu>(objTree, "m_objMenu").MenuItems.Cast<MenuItem>().Single(m => m.Text == "Program");
                objProgram.PerformClick();

                ProgramForm objForm = ((CLPrimeLog)objEnv.PrimeLog).frmProgram;
                Assert.NotNull(objForm);
                Assert.Equal("Mill Lane", Reflect.Field<TextBox>(objForm, "textSiteName").Text);
                // The serial number 4711 set by MakeLogger is shown as text.
                Assert.Equal("4711", Reflect.Field<TextBox>(objForm, "textSerNo").Text);
                PickEveryChannelAndFunction(objForm);
            }
        }

        /// <summary>A remote database server that records what the plug-ins hand it.</summary>
        private class RecordingServer : IRemoteDatabaseServer
        {
            /// <summary>
            /// These lists record what the plug-in hands the server: the registered clients, the
            /// site names of saved setups and the site names of saved event data.
            /// </summary>
            public readonly ArrayList Clients = new ArrayList();
            public readonly ArrayList Sites = new ArrayList();
            public readonly ArrayList Events = new ArrayList();
            public void Register(IRemoteDatabaseClient a_objClient) { Clients.Add(a_objClient); }
            public void SaveLogData(string a_strSiteName, LoggingFunction a_objData) { }
            public bool SaveEventData(string a_strSiteName, EventData a_objData) { Events.Add(a_strSiteName); return true; }
            /// <summary>
            /// The site name is taken from the SiteName attribute on the root of the saved
            /// document.
            /// </summary>
            public bool SaveSite(XmlDocument a_objDoc) { Sites.Add(a_objDoc.DocumentElement.GetAttribute("SiteName")); return true; }
        }

        [Fact]
        public void HostCommands_AreAnsweredByThePrimeLogPlugIn()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                PlugCmd objCmd = new PlugCmd(null, "PrimeLog", "getloggerconfig", "PrimeLog");
                Assert.True(objEnv.PrimeLog.Exec(objCmd));
                Assert.IsType<PrimeLogConfig>(objCmd.ArgOut);
                // A request for a family other than PrimeLog is declined, and Exec returns false.
                Assert.False(objEnv.PrimeLog.Exec(new PlugCmd(null, "PrimeLog", "getloggerconfig", "OtherFamily")));

                objCmd = new PlugCmd(null, "PrimeLog", "newsiteavailable", null);
                Assert.True(objEnv.PrimeLog.Exec(objCmd));
                Assert.Equal("PrimeLog", objCmd.ArgOut);

                // ArgOut is preset to "x", so the Null check afterwards shows that Exec cleared
                // it.
                objCmd = new PlugCmd(null, "PrimeLog", "getstandbytimes", new PWObject("Mill Lane", "", "PrimeLog", ObjectType.Site)) { ArgOut = "x" };
                Assert.True(objEnv.PrimeLog.Exec(objCmd));
                Assert.Null(objCmd.ArgOut);
                Assert.False(objEnv.PrimeLog.Exec(new PlugCmd(null, "PrimeLog", "getstandbytimes", new PWObject("Other", "", "OtherFamily", ObjectType.Site))));

                RecordingServer objServer = new RecordingServer();
                // The remotedatabase command registers the plug-in as a client of the server and
                // stores the server in the static CLPrimeLog.RemoteDatabase.
                Assert.True(objEnv.PrimeLog.Exec(new PlugCmd(null, "PrimeLog", "remotedatabase", objServer)));
                Assert.Same(objEnv.PrimeLog, Assert.Single(objServer.Clients.Cast<object>()));
                Assert.Same(objServer, CLPrimeLog.RemoteDatabase);

                // the host's Sites > New Site > PrimeLog sends "createnewsite"
                Assert.Null(((CLPrimeLog)objEnv.PrimeLog).frmProgram);
                // The first item under "&Sites" is the New Site submenu, which holds one entry per
                // logger family.
                MenuItem objNewSite = objEnv.Host.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "&Sites").MenuItems[0];
                objNewSite.MenuItems.Cast<MenuItem>().Single(m => m.Text == "PrimeLog").PerformClick();
                Assert.NotNull(((CLPrimeLog)objEnv.PrimeLog).frmProgram);
            }
        }

        [Fact]
        public void ServerMode_ProgramsFromASetupDocumentAndSavesToTheRemoteServer()
        {
            try
            {
                // TestEnvironment(true) runs in server mode through the shared
                // SystemSettings.Instance. The finally block sets it back to Client so later tests
                // do not run as a server.
                using (TestEnvironment objEnv = new TestEnvironment(true))
                {
                    // the host's server asks its registered PrimeLog client to program from a setup
                    object objHostServer = Reflect.Field<object>(objEnv.Host, "m_objRemoteDatabase");
                    // The host's own remote database object calls Program on the registered client
                    // with a setup document, and the call returns 1.
                    Assert.Equal(1, Reflect.Call(objHostServer, "Program", ConfigTests.SetupOf(ConfigTests.MakeLogger())));
                    ProgramForm objForm = ((CLPrimeLog)objEnv.PrimeLog).frmProgram;
                    Assert.Equal("Mill Lane", Reflect.Field<TextBox>(objForm, "textSiteName").Text);
                    PickEveryChannelAndFunction(objForm);

                    // Readback returns false and shows a modeless "Not implemented" message box.
                    Assert.False(((IRemoteDatabaseClient)objEnv.PrimeLog).Readback(new XmlDocument(), true));
                    Assert.Contains(Application.OpenForms.OfType<ModelessMessageBox>(), f => f.Controls["lblText"].Text == "Not implemented");

                    // saves of setups and events go to the remote server, not to the local database
                    RecordingServer objServer = new RecordingServer();
                    // The recording server replaces the host's server, so the saves below can be
                    // seen.
                    objEnv.PrimeLog.Exec(new PlugCmd(null, "PrimeLog", "remotedatabase", objServer));
                    Reflect.Field<TextBox>(objForm, "textSiteName").Text = "Bridge Street";
                    Reflect.Field<Button>(objForm, "buttonSaveConfig").PerformClick();
                    Assert.Equal(new object[] { "Bridge Street" }, objServer.Sites.ToArray());
                    Assert.Contains("Configuration saved.", objEnv.Messages);

                    Reflect.Field<Button>(objForm, "buttonProgramNow").PerformClick();
                    Assert.Contains("Program completed.", objEnv.Messages);
                    // Program Now saves the site a second time and also saves one set of event
                    // data under the same name.
                    Assert.Equal(new object[] { "Bridge Street", "Bridge Street" }, objServer.Sites.ToArray());
                    Assert.Equal(new object[] { "Bridge Street" }, objServer.Events.ToArray());
                    // Nothing was written to the local database.
                    Assert.Null(objEnv.Database.FindObject("Bridge Street", ObjectType.Site, null, true));
                }
            }
            finally
            {
                // The application type is reset even when an assert fails.
                SystemSettings.Instance.Application = SystemSettings.AppType.Client;
            }
        }

        [Fact]
        public void DatabaseEvents_LoadRenameAndRemoveAutoDialSites()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                StoreMillLane(objEnv);
                PrimeLogConfig objConfig = new PrimeLogConfig();
                objConfig.SiteName = "Bridge Street";
                objConfig.LoggerFamily = "PrimeLog";
                objEnv.Database.SetConfigData(objConfig);
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                objAutoDial.Objects.Add(new AutoDialObject("Mill Lane", ObjectType.Site));
                objAutoDial.Objects.Add(new AutoDialObject("Bridge Street", ObjectType.Site));
                // The list is saved and then cleared in memory, so the names seen after Open can
                // only come from the saved settings.
                objAutoDial.SaveSettings(false);
                objAutoDial.Objects.Clear();
                Func<string[]> objNames = () => objAutoDial.Objects.Cast<AutoDialObject>().Select(o => o.Name).ToArray();

                // Opening the database loads the AutoDial list, in the order it was saved.
                objEnv.Database.Open();   // the database is built: the AutoDial list loads
                Assert.Equal(new[] { "Mill Lane", "Bridge Street" }, objNames());

                Assert.True(objEnv.Database.RenameSite("Mill Lane", "Mill Road"));
                Assert.True(objEnv.Database.RemoveSite("Bridge Street"));
                // The rename changes the AutoDial entry in place, and the removal drops the other
                // entry.
                Assert.Equal(new[] { "Mill Road" }, objNames());
                // Reloading from the saved settings shows that both changes were already
                // persisted.
                objAutoDial.LoadSettings();   // and both changes were saved
                Assert.Equal(new[] { "Mill Road" }, objNames());
            }
        }
    }
}
