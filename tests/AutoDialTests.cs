/*
 * Drives the PWAutoDial plug-in and its AutoDial form inside a TestEnvironment. Sites are
 * programmed through the Program form and added to the list by simulated drops. Runs are started
 * by calling RunAutoDial through Reflect.Call, usually on a worker thread as the timer would. Each
 * test then checks what is left behind: ActivityFile's log lines, settings reloaded by
 * LoadSettings or by a second HostForm on the same database, StartTime moved on by Interval, and
 * the tray status text. A modem logger is found by its phone number, and deleting that number's
 * .logger file under Home/Loggers makes the site stop answering. Tests call StopTimer once a run
 * or a settings change may have armed the timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.PlugIn;
using DalleRex.PrimeLogUI;
using PrimeLogHost;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Xunit;

namespace PrimeLogUI.Tests
{
    /// <summary>User steps the auto-dial tests share: menus, the properties page, programming a site.</summary>
    internal static class AutoDialSteps
    {
        /// <summary>
        /// Looks only one level down, at the direct items of each top-level menu, and returns the
        /// first whose text matches exactly. First throws when nothing matches, so a renamed item
        /// fails the test at this point.
        /// </summary>
        public static MenuItem Menu(TestEnvironment a_objEnv, string a_strText)
        {
            return a_objEnv.Host.Menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>()).First(m => m.Text == a_strText);
        }

        /// <summary>
        /// Takes the dialog's first TabControl, its tab titled "PrimeLog", and the
        /// ModemSetupControl on that tab. Each First throws if its item is missing.
        /// </summary>
        public static ModemSetupControl PropertyPage(PropertiesDialog a_objDialog)
        {
            TabControl objTabs = a_objDialog.Controls.OfType<TabControl>().First();
            TabPage objTab = objTabs.TabPages.Cast<TabPage>().First(t => t.Text == "PrimeLog");
            return objTab.Controls.OfType<ModemSetupControl>().First();
        }

        /// <summary>Tools > Properties...: dial-up, OK.</summary>
        public static void SetDialUp(TestEnvironment a_objEnv)
        {
            using (PropertiesDialog objDialog = new PropertiesDialog(a_objEnv.Host))
            {
                // The dialog is never shown: the radio button is set directly on the page it
                // holds.
                Reflect.Field<RadioButton>(PropertyPage(objDialog), "m_radDialup").Checked = true;
                // OK_Click is called as the button would call it, so the choice is applied before
                // the dialog is disposed.
                Reflect.Call(objDialog, "OK_Click", objDialog, EventArgs.Empty);
            }
        }

        /// <summary>PrimeLog > Program: a modem logger with that site name and phone number, Program Now.</summary>
        public static void ProgramSite(TestEnvironment a_objEnv, string a_strSite, string a_strPhone)
        {
            CLPrimeLog objPrimeLog = (CLPrimeLog)a_objEnv.PrimeLog;
            // The menu is clicked only when no Program form is open, so consecutive calls program
            // several sites in the same form.
            if (objPrimeLog.frmProgram == null)
                Menu(a_objEnv, "Program").PerformClick();
            ProgramForm objForm = objPrimeLog.frmProgram;
            Reflect.Field<TextBox>(objForm, "textSiteName").Text = a_strSite;
            // PrimeLog 2 P+A 0 Pulse Modem, which has a phone number (a cable logger has none)
            Reflect.Field<ComboBox>(objForm, "comboLoggerType").SelectedIndex = a_strPhone == "" ? 0 : 1;
            // An empty phone number picks index 0, a cable logger, as for "No Phone" and "Cable
            // Site". Any other number picks the modem logger at index 1.
            Reflect.Field<TextBox>(objForm, "txtPhoneNumber").Text = a_strPhone;
            Reflect.Field<Button>(objForm, "buttonProgramNow").PerformClick();
            // The site has to exist in the database afterwards. If it does not, every message
            // shown is joined with " / " into the failure text, which says why programming was
            // refused.
            Assert.True(a_objEnv.Database.FindObject(a_strSite, ObjectType.Site, null, false) != null, string.Join(" / ", a_objEnv.Messages));
        }

        /// <summary>Drops a site on the AutoDial form's list, as dragged from the host's site tree.</summary>
        public static void Drop(AutoDialForm a_objForm, PWObject a_objSite)
        {
            // The site is placed under the format name "DalleRex.CommonData.PWObject", the format
            // the drop handler reads the site from.
            DataObject objData = new DataObject("DalleRex.CommonData.PWObject", a_objSite);
            TreeView objTree = Reflect.Field<TreeView>(a_objForm, "m_objAutoSitesTree");
            // Calls the tree's DragDrop handler directly with a drop at point 0,0, no key state,
            // Copy and Move allowed, and Copy chosen.
            Reflect.Call(a_objForm, "m_objAutoSitesTree_DragDrop", objTree,
                new DragEventArgs(objData, 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.Copy));
        }

        /// <summary>Starts an auto-dial run on a worker thread, as the timer runs it; the error it ends with goes to a_objError[0].</summary>
        public static System.Threading.Thread Start(PWAutoDial a_objAutoDial, Exception[] a_objError)
        {
            // Any exception from the run is caught into slot 0 so that it can be asserted on the
            // test thread instead of being thrown on the worker.
            System.Threading.Thread objRun = new System.Threading.Thread(() => { try { Reflect.Call(a_objAutoDial, "RunAutoDial", (object)null); } catch (Exception ex) { a_objError[0] = ex; } });
            // A background thread does not keep the process alive if a run hangs past the time
            // limit.
            objRun.IsBackground = true;
            objRun.Start();
            return objRun;
        }

        /// <summary>An auto-dial run as the timer runs it; a run that never ends fails by the time limit.</summary>
        public static void Run(TestEnvironment a_objEnv, PWAutoDial a_objAutoDial)
        {
            // A one-element array lets the lambda in Start hand the exception back to this method.
            Exception[] objError = new Exception[1];
            System.Threading.Thread objRun = Start(a_objAutoDial, objError);
            // WaitFor polls for up to 30000 ms. If the assert fails, the run's thread is left
            // running in the background.
            Assert.True(a_objEnv.WaitFor(() => !objRun.IsAlive, 30000), "the auto-dial run did not end");
            Assert.Null(objError[0]);
        }

        public static string[] ActivityLines()
        {
            string strFile = ActivityFile.Instance.FileName;
            // Without an activity file the result is an empty array, so counting lines before the
            // first run gives 0 instead of throwing.
            return File.Exists(strFile) ? File.ReadAllLines(strFile) : new string[0];
        }
    }

    public class AutoDialTests
    {
        [Fact]
        public void SaveSettings_ThenLoadSettings_GivesBackTheScheduleAndSites()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                // The start is three days ahead at 02:15, so it differs from every value set
                // before LoadSettings.
                DateTime dtStart = DateTime.Today.AddDays(3).AddHours(2).AddMinutes(15);
                objAutoDial.Objects.Add(new AutoDialObject("Weir North", ObjectType.Site));
                objAutoDial.Objects.Add(new AutoDialObject("Pump 2", ObjectType.Site));
                objAutoDial.StartTime = dtStart;
                objAutoDial.Interval = objAutoDial.SevenDays;
                objAutoDial.UpdateClock = true;
                objAutoDial.ResumeAutoDial = true;
                objAutoDial.ResumeSite = "Pump 2";
                objAutoDial.SaveSettings(true);

                // Every field saved above is overwritten with a different value, so the asserts
                // below can only pass if LoadSettings reads the saved ones back.
                objAutoDial.Objects.Clear();
                objAutoDial.StartTime = DateTime.Now;
                objAutoDial.Interval = objAutoDial.OneDay;
                objAutoDial.UpdateClock = objAutoDial.ResumeAutoDial = objAutoDial.AutoDialEnabled = false;
                objAutoDial.ResumeSite = "";
                objAutoDial.LoadSettings();

                // The sites come back in the order they were added, not sorted.
                Assert.Equal(new[] { "Weir North", "Pump 2" }, objAutoDial.Objects.Cast<AutoDialObject>().Select(o => o.Name).ToArray());
                Assert.All(objAutoDial.Objects.Cast<AutoDialObject>(), o => Assert.Equal(ObjectType.Site, o.m_objObjectType));
                Assert.Equal(dtStart, objAutoDial.StartTime);
                Assert.Equal(objAutoDial.SevenDays, objAutoDial.Interval);
                Assert.True(objAutoDial.AutoDialEnabled);
                Assert.True(objAutoDial.UpdateClock);
                Assert.True(objAutoDial.ResumeAutoDial);
                Assert.Equal("Pump 2", objAutoDial.ResumeSite);
                // The timer is stopped so that nothing runs after the environment is disposed.
                objAutoDial.StopTimer();
            }
        }

        [Fact]
        public void AutoDialForm_OK_SavesAWeeklyDayAndTime_ThatAreThereAgainAfterARestart()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                // Dial-up is set first, so the site is programmed as a modem logger with a phone
                // number the AutoDial form accepts.
                AutoDialSteps.SetDialUp(objEnv);
                AutoDialSteps.ProgramSite(objEnv, "Weir North", "01234567890");
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;

                AutoDialSteps.Menu(objEnv, "AutoDial...").PerformClick();
                AutoDialForm objForm = objAutoDial.frmAutoDial;
                AutoDialSteps.Drop(objForm, objEnv.Database.FindObject("Weir North", ObjectType.Site, null, false));
                Reflect.Field<CheckBox>(objForm, "chkEnabled").Checked = true;
                Reflect.Field<RadioButton>(objForm, "radioWeekly").PerformClick();
                // A day three days ahead means the weekly start falls on the chosen day, after now
                // and within seven days.
                DayOfWeek enDay = DateTime.Today.AddDays(3).DayOfWeek;
                // Each day's radio field is named "radio" plus the DayOfWeek name, as in
                // "radioThursday".
                Reflect.Field<RadioButton>(objForm, "radio" + enDay).Checked = true;
                DateTimePicker objTime = Reflect.Field<DateTimePicker>(objForm, "dtpSel");
                objTime.Value = objTime.Value.Date.AddHours(2).AddMinutes(15);   // then the time, in the picker
                Reflect.Field<CheckBox>(objForm, "chkAutoUpdate").Checked = true;
                Reflect.Field<Button>(objForm, "btnOk").PerformClick();

                // OK closes the form and clears frmAutoDial.
                Assert.Null(objAutoDial.frmAutoDial);
                Assert.Equal("Auto dial activated", objAutoDial.NotificationStatusText);
                DateTime dtStart = objAutoDial.StartTime;
                Assert.Equal(enDay, dtStart.DayOfWeek);
                Assert.Equal(new TimeSpan(2, 15, 0), dtStart.TimeOfDay);
                // The next weekly start lies after now and at most seven days on.
                Assert.True(dtStart > DateTime.Now && dtStart <= DateTime.Now.AddDays(7));
                objAutoDial.StopTimer();

                // A second start of the program on the same database.
                using (HostForm objHost = new HostForm(Path.Combine(objEnv.Home, "Database"), false))
                {
                    // The host is shown before its plug-ins are started, and the auto-dial plug-in
                    // is then found by its PlugID.
                    objHost.Show();
                    objHost.StartPlugIns();
                    PWAutoDial objRestarted = (PWAutoDial)objHost.PlugIns.First(p => p.PlugID == "PWAutoDial");
                    Assert.Equal(new[] { "Weir North" }, objRestarted.Objects.Cast<AutoDialObject>().Select(o => o.Name).ToArray());
                    // The two start times are compared as "G" text, which is precise to the
                    // second.
                    Assert.Equal(dtStart.ToString("G"), objRestarted.StartTime.ToString("G"));
                    Assert.Equal(objRestarted.SevenDays, objRestarted.Interval);
                    Assert.True(objRestarted.AutoDialEnabled);
                    Assert.True(objRestarted.UpdateClock);
                    objRestarted.StopTimer();
                    objHost.Close();
                }
            }
        }

        [Fact]
        public void AutoDialForm_RemoveTakesTheSiteOffTheList_AndCancelOrClosingLeavesTheSavedSchedule()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                AutoDialSteps.SetDialUp(objEnv);
                AutoDialSteps.ProgramSite(objEnv, "Weir North", "01234567890");
                AutoDialSteps.ProgramSite(objEnv, "Pump 2", "0999111");
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                AutoDialSteps.Menu(objEnv, "AutoDial...").PerformClick();
                AutoDialSteps.Drop(objAutoDial.frmAutoDial, objEnv.Database.FindObject("Weir North", ObjectType.Site, null, false));
                Reflect.Field<Button>(objAutoDial.frmAutoDial, "btnOk").PerformClick();   // daily, Weir North

                // Reopened: Pump 2 added, Weir North removed by its context menu, Weekly, Cancel.
                AutoDialSteps.Menu(objEnv, "AutoDial...").PerformClick();
                AutoDialForm objForm = objAutoDial.frmAutoDial;
                // The sites are the child nodes of the tree's first root node.
                TreeNode objRoot = Reflect.Field<TreeView>(objForm, "m_objAutoSitesTree").Nodes[0];
                AutoDialSteps.Drop(objForm, objEnv.Database.FindObject("Pump 2", ObjectType.Site, null, false));
                // The right click lands 2 pixels inside the Weir North node's bounds, so the
                // MouseDown handler hits that node.
                System.Drawing.Rectangle objBounds = objRoot.Nodes.Cast<TreeNode>().Single(n => n.Text == "Weir North").Bounds;
                Reflect.Call(objForm, "m_objAutoSitesTree_MouseDown", objForm, new MouseEventArgs(MouseButtons.Right, 1, objBounds.X + 2, objBounds.Y + 2, 0));
                ContextMenu objMenu = Reflect.Field<ContextMenu>(objForm, "contextMenu");
                // Popup is raised by hand, as the menu would raise it before showing, before
                // Remove is clicked.
                Reflect.Call(objForm, "contextMenu_Popup", objMenu, EventArgs.Empty);
                objMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Remove").PerformClick();
                // Only the dropped Pump 2 remains in the tree.
                Assert.Equal(new[] { "Pump 2" }, objRoot.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Reflect.Field<RadioButton>(objForm, "radioWeekly").PerformClick();
                // Cancel drops both the removal and the weekly choice.
                Reflect.Field<Button>(objForm, "btnCancel").PerformClick();

                AutoDialSteps.Menu(objEnv, "AutoDial...").PerformClick();
                objForm = objAutoDial.frmAutoDial;
                objRoot = Reflect.Field<TreeView>(objForm, "m_objAutoSitesTree").Nodes[0];
                Assert.Equal(new[] { "Weir North" }, objRoot.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                // The daily schedule saved by the first OK is still selected.
                Assert.True(Reflect.Field<RadioButton>(objForm, "radioDaily").Checked);

                // Pump 2 added, Weekly, and the window closed: dropped as by Cancel.
                AutoDialSteps.Drop(objForm, objEnv.Database.FindObject("Pump 2", ObjectType.Site, null, false));
                Reflect.Field<RadioButton>(objForm, "radioWeekly").PerformClick();
                // Closing the window works like Cancel: the saved list and the one-day interval
                // stay.
                objForm.Close();
                objAutoDial.StopTimer();
                Assert.Equal(new[] { "Weir North" }, objAutoDial.Objects.Cast<AutoDialObject>().Select(o => o.Name).ToArray());
                Assert.Equal(objAutoDial.OneDay, objAutoDial.Interval);
            }
        }

        [Fact]
        public void AutoDialForm_RefusesOtherObjects_AndSitesWithoutAPhoneNumber()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                AutoDialSteps.ProgramSite(objEnv, "No Phone", "");
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                AutoDialSteps.Menu(objEnv, "AutoDial...").PerformClick();
                AutoDialForm objForm = objAutoDial.frmAutoDial;
                // Messages from programming the site are cleared, so only the drops' refusals
                // remain.
                objEnv.Messages.Clear();

                AutoDialSteps.Drop(objForm, new PWObject("Link 1", "0123", "PrimeLog", ObjectType.LinkObject));
                AutoDialSteps.Drop(objForm, objEnv.Database.FindObject("No Phone", ObjectType.Site, null, false));
                AutoDialSteps.Drop(objForm, new PWObject("Other", "0123", "OtherFamily", ObjectType.Site));

                // The order ties each message to a drop. The link object gets the first message,
                // the site without a phone number gets the second, and the other family's site is
                // refused with no message.
                Assert.Equal(new[] { "Only PrimeLog sites can be added to the auto dial list.",
                    "This site has no phone number, so it cannot be auto dialled." }, objEnv.Messages.ToArray());
                // None of the three drops added a site.
                Assert.Empty(objAutoDial.Objects);
            }
        }

        [Fact]
        public void AutoDialRun_ReadsEachSite_RetriesFailures_ListsThem_LogsEveryStep_AndMovesTheStartOn()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                AutoDialSteps.ProgramSite(objEnv, "Cable Site", "");                      // its setup has no phone number
                ((CLPrimeLog)objEnv.PrimeLog).frmProgram.Close();
                AutoDialSteps.SetDialUp(objEnv);
                AutoDialSteps.ProgramSite(objEnv, "Weir North", "01234567890");
                AutoDialSteps.ProgramSite(objEnv, "Pump 2", "0999111");
                File.Delete(Path.Combine(objEnv.Home, "Loggers", "0999111.logger"));   // Pump 2 does not answer

                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                foreach (string strSite in new[] { "Weir North", "Pump 2", "Cable Site", "Gone" })   // Gone is not in the database
                    objAutoDial.Objects.Add(new AutoDialObject(strSite, ObjectType.Site));
                objAutoDial.ResumeAutoDial = true;        // resumed from the first site, so every site is dialled
                objAutoDial.ResumeSite = "Cable Site";
                // A start one minute ago makes the run due now.
                objAutoDial.StartTime = DateTime.Now.AddMinutes(-1);
                // Kept so the start can be checked to have moved on by exactly one Interval.
                DateTime dtStart = objAutoDial.StartTime;
                string[] strFailures = null;
                // Before the ListMsgBox is given its default answer, its non-blank list lines are
                // captured as the failure list.
                objEnv.Answer = f =>
                {
                    if (f is ListMsgBox)
                        strFailures = f.Controls.OfType<ListBox>().First().Items.Cast<string>().Where(s => s.Trim() != "").ToArray();
                    return TestEnvironment.DefaultAnswer(f);
                };

                // On a worker thread, as the timer runs it; a run that never ends fails by the time limit.
                Exception objError = null;
                System.Threading.Thread objRun = new System.Threading.Thread(() => { try { Reflect.Call(objAutoDial, "RunAutoDial", (object)null); } catch (Exception ex) { objError = ex; } });
                objRun.IsBackground = true;
                objRun.Start();
                Assert.True(objEnv.WaitFor(() => !objRun.IsAlive, 30000), "the auto-dial run did not end");
                Assert.Null(objError);
                // StopTimer before the checks, in case the run armed the next start.
                objAutoDial.StopTimer();

                string[] strLog = AutoDialSteps.ActivityLines();
                Assert.Contains(strLog, l => l.Contains("Weir North\t01234567890\tLogged Data Saved."));
                Assert.Contains(strLog, l => l.Contains("Weir North\t01234567890\tLogger Readback Successful!\tSuccess"));
                // Pump 2's configuration read fails once on each of PWAutoDial.MaxRetries
                // attempts.
                Assert.Equal(PWAutoDial.MaxRetries, strLog.Count(l => l.Contains("Pump 2\t0999111\tReading Configuration Failed")));
                // Cable Site's abort lines end with the site name, an empty phone number and
                // "Abort", each field separated by a tab.
                Assert.Equal(PWAutoDial.MaxRetries, strLog.Count(l => l.EndsWith("\tCable Site\t\t\tAbort")));   // not once more after a pass cut short by Gone
                // Gone leaves the list, so three of the three remaining sites count as done.
                Assert.Contains(strLog, l => l.Contains("<< Auto Dial Finished. Completed 3 of 3"));
                // The failed sites follow the heading line in name order.
                Assert.Equal(new[] { "Auto dial failed for the following sites :", "Cable Site", "Pump 2" }, strFailures);
                Assert.Equal(dtStart + objAutoDial.Interval, objAutoDial.StartTime);

                // What the run saved: Gone, and only Gone, left the list; the resume is done.
                objAutoDial.LoadSettings();
                // The list the run saved is sorted by name: Cable Site, Pump 2, Weir North, not
                // the order the sites were added in.
                Assert.Equal(new[] { "Cable Site", "Pump 2", "Weir North" }, objAutoDial.Objects.Cast<AutoDialObject>().Select(o => o.Name).ToArray());
                // The run saved the resume as done.
                Assert.False(objAutoDial.ResumeAutoDial);
            }
        }

        [Fact]
        public void AutoDialRun_ArmsTheTimerForTheNextStart()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                AutoDialSteps.SetDialUp(objEnv);
                AutoDialSteps.ProgramSite(objEnv, "Weir North", "01234567890");
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                objAutoDial.Objects.Add(new AutoDialObject("Weir North", ObjectType.Site));
                objAutoDial.AutoDialEnabled = true;
                // A two-second interval with a start one second ago puts the next start one second
                // after this run.
                objAutoDial.Interval = TimeSpan.FromSeconds(2);
                objAutoDial.StartTime = DateTime.Now.AddSeconds(-1);

                // This run is called on the test thread. The second run can only come from the
                // timer.
                Reflect.Call(objAutoDial, "RunAutoDial", (object)null);

                // The timer starts the next run one interval after this one's start.
                bool blnRunAgain = objEnv.WaitFor(() => AutoDialSteps.ActivityLines().Count(l => l.Contains(">> Start Auto Dial.")) == 2, 10000);
                // Switching to a day's interval makes the second run arm its next start a day
                // ahead instead of two seconds.
                objAutoDial.Interval = objAutoDial.OneDay;
                // The second run is left to finish, and 300 ms more to pass, before the timer is
                // stopped.
                objEnv.WaitFor(() => AutoDialSteps.ActivityLines().Count(l => l.Contains("<< Auto Dial Finished.")) == 2, 10000);
                objEnv.WaitFor(() => false, 300);
                objAutoDial.StopTimer();
                Assert.True(blnRunAgain);
            }
        }

        [Fact]
        public void AutoDialRun_SwitchedOffMeanwhile_ArmsNoNextStart()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                AutoDialSteps.SetDialUp(objEnv);
                AutoDialSteps.ProgramSite(objEnv, "Weir North", "01234567890");
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                objAutoDial.Objects.Add(new AutoDialObject("Weir North", ObjectType.Site));
                objAutoDial.Interval = TimeSpan.FromSeconds(2);
                objAutoDial.StartTime = DateTime.Now.AddSeconds(-1);
                objAutoDial.AutoDialEnabled = false;   // as OK with "Enable auto dial" cleared leaves it while this run goes on

                AutoDialSteps.Run(objEnv, objAutoDial);

                // Four seconds cover two intervals, time enough for any restart to log a start
                // line.
                objEnv.WaitFor(() => false, 4000);
                objAutoDial.StopTimer();
                Assert.Equal(1, AutoDialSteps.ActivityLines().Count(l => l.Contains(">> Start Auto Dial.")));
            }
        }

        [Fact]
        public void AutoDialRun_ThatEndsAfterTheNextStart_StartsTheNextRunAtOnce()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                objAutoDial.AutoDialEnabled = true;
                DateTime dtStart = DateTime.Now.AddDays(-1).AddMinutes(-1);   // the next daily start passed a minute ago
                objAutoDial.StartTime = dtStart;

                // The list has no sites, so the run only moves the schedule on.
                AutoDialSteps.Run(objEnv, objAutoDial);

                // The first run moves StartTime one day on, to dtStart plus a day, which is still
                // a minute in the past. The next run therefore starts at once and moves it to
                // dtStart plus two days.
                Assert.True(objEnv.WaitFor(() => objAutoDial.StartTime == dtStart.AddDays(2), 10000), "no next run");
                objAutoDial.StopTimer();
            }
        }

        [Fact]
        public void AutoDialRun_CutShortByASiteDeletedMeanwhile_LeavesTheNextRunToEnd()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                AutoDialSteps.SetDialUp(objEnv);
                AutoDialSteps.ProgramSite(objEnv, "Bridge", "0111222");
                AutoDialSteps.ProgramSite(objEnv, "Pump 2", "0999111");
                AutoDialSteps.ProgramSite(objEnv, "Weir North", "01234567890");
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                foreach (string strSite in new[] { "Bridge", "Pump 2", "Weir North" })
                    objAutoDial.Objects.Add(new AutoDialObject(strSite, ObjectType.Site));
                objAutoDial.ResumeAutoDial = true;    // Bridge is passed as done
                objAutoDial.ResumeSite = "Pump 2";
                objAutoDial.AutoDialEnabled = true;

                // Pump 2's call waits while an alarm call holds the modem; meanwhile Weir North is deleted.
                objEnv.AutoDial.Exec(new PlugCmd(null, "PWAutoDial", "setalarmreceive", true));
                // With the call marked Connected, the modem is held and Pump 2's call has to wait.
                ModemPort.TheCall.CallStates = CallStates.Connected;
                Exception[] objError = new Exception[1];
                System.Threading.Thread objRun = AutoDialSteps.Start(objAutoDial, objError);
                // Weir North is deleted only once Pump 2's configuration has been found, while the
                // run is still going on.
                Assert.True(objEnv.WaitFor(() => AutoDialSteps.ActivityLines().Any(l => l.Contains("Pump 2\t0999111\tConfiguration Found!")), 10000));
                objEnv.Database.RemoveSite("Weir North");
                // Setting the call state to Off frees the modem, so the cut-short run can end.
                ModemPort.TheCall.CallStates = CallStates.Off;
                Assert.True(objEnv.WaitFor(() => !objRun.IsAlive, 30000), "the auto-dial run did not end");

                // The next run dials Bridge and Pump 2 again.
                AutoDialSteps.Run(objEnv, objAutoDial);
                objAutoDial.StopTimer();
                // Pump 2 is read back twice, once in the cut-short run and once in the next.
                Assert.Equal(2, AutoDialSteps.ActivityLines().Count(l => l.Contains("Pump 2\t0999111\tLogger Readback Successful!")));
                // Bridge, passed over by the resume in the first run, is dialled in the next one.
                Assert.Contains(AutoDialSteps.ActivityLines(), l => l.Contains("Bridge\t0111222\tLogger Readback Successful!"));
            }
        }

        [Fact]
        public void ModemLog_ListsWhatTheActivityFileWrote()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                // Written before the form opens, so the form's first load has to list it.
                ActivityFile.Instance.SaveLog("Weir North", "01234567890", "Configuration Found!");
                AutoDialSteps.Menu(objEnv, "Modem Log...").PerformClick();
                ActivityLogForm objForm = ((PWAutoDial)objEnv.AutoDial).frmActivityLog;
                ListBox objList = Reflect.Field<ListBox>(objForm, "lstActivity");
                Assert.Contains(objList.Items.Cast<string>(), l => l.Contains("Weir North\t01234567890\tConfiguration Found!"));

                // The message type argument adds a last tab-separated field, here "Failed".
                ActivityFile.Instance.SaveLog("Pump 2", "0999111", "Reading Configuration Failed", enActivityMessage.Failed);
                // Refresh reads the activity file again, so the second line now shows.
                Reflect.Field<Button>(objForm, "btnRefresh").PerformClick();
                Assert.Contains(objList.Items.Cast<string>(), l => l.Contains("Pump 2\t0999111\tReading Configuration Failed\tFailed"));
            }
        }

        [Fact]
        public void CommsCommands_ArmAutoDialOnlyOverTheModemOrASeparatePort_AndMarkARemoteDatabase()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                IPlugBI objPlugIn = objEnv.AutoDial;
                objAutoDial.AutoDialEnabled = true;
                // The modem and the cable both use port 2, so the two share one port.
                ModemPortSettings objModem = new ModemPortSettings { Port = 2 };
                Assert.True(objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "setmodemportsettings", objModem)));
                Assert.True(objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "setserialportsettings",
                    new SerialPortSettings(2, BaudRate.BaudRate19200, Parity.None, 8, StopBits.One, FlowControl.None))));
                Assert.True(objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "setalarmreceive", false)));

                // The modem shares the cable's port: armed only in dial-up mode.
                Assert.True(objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "setcommssettings", enCommsSettings.Hardware)));
                Assert.True(objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "initialiseautodial", null)));
                // In hardware mode, with the modem sharing the cable's port, initialiseautodial
                // leaves auto dial deactivated.
                Assert.Equal("Auto dial deactivated", objAutoDial.NotificationStatusText);
                objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "setcommssettings", enCommsSettings.Dialup));
                objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "initialiseautodial", null));
                Assert.Equal("Auto dial activated", objAutoDial.NotificationStatusText);
                objAutoDial.StopTimer();

                // After remotedatabase, the AutoDial form's title ends with "(local only)".
                objPlugIn.Exec(new PlugCmd(null, "PWAutoDial", "remotedatabase", null));
                AutoDialSteps.Menu(objEnv, "AutoDial...").PerformClick();
                Assert.EndsWith("(local only)", objAutoDial.frmAutoDial.Text);
            }
        }

        [Fact]
        public void TrayIcon_BlinksWhileDiallingAndSending_AndShowsTheCallState()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                // This timer blinks the tray icon, and its Enabled flag shows whether the icon is
                // blinking.
                Timer objBlink = Reflect.Field<Timer>(objAutoDial, "m_objStatusIconTimer");
                ModemStatusEventArgs objCall = new ModemStatusEventArgs("Weir North", "01234567890");

                // While dialling, the status reads "Dialling : <phone>" and then the site on its
                // own line, and the icon blinks.
                Reflect.Call(objAutoDial, "objProcess_Dialling", objAutoDial, objCall);
                Assert.Equal("Dialling : 01234567890\nWeir North", objAutoDial.NotificationStatusText);
                Assert.True(objBlink.Enabled);
                // Connected shows the site with no phone number and stops the blink. SendReceive
                // shows "Readback" and starts it again.
                Reflect.Call(objAutoDial, "objProcess_Connected", objAutoDial, objCall);
                Assert.Equal("Connected :\nWeir North", objAutoDial.NotificationStatusText);
                Assert.False(objBlink.Enabled);
                Reflect.Call(objAutoDial, "objProcess_SendReceive", objAutoDial, objCall);
                Assert.Equal("Readback\nWeir North", objAutoDial.NotificationStatusText);
                Assert.True(objBlink.Enabled);
                // Disconnect and Idle take only the sender. Idle brings back the activated text.
                Reflect.Call(objAutoDial, "objProcess_Disconnect", (object)objAutoDial);
                Assert.Equal("Disconnected", objAutoDial.NotificationStatusText);
                Assert.False(objBlink.Enabled);
                Reflect.Call(objAutoDial, "objProcess_Idle", (object)objAutoDial);
                Assert.Equal("Auto dial activated", objAutoDial.NotificationStatusText);
            }
        }
    }
}
