/*
 * Drives the logger plug-in's Program and Readback forms from its menu, the way a user would, and
 * checks the data and events files and the messages that result. Each test builds a fresh
 * TestEnvironment, whose timer answers every modal box and records its text in Messages, so
 * prompts are checked by reading that list. Most tests call ProgramLogger first, then
 * OpenReadback, then press the form's buttons through Reflect. Saved readings and events are read
 * back from the site's files in the Database folder under Home.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogUI;
using Valmebex.ModemComms;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class ReadbackTests
    {
        /// <summary>
        /// Matches the item by its exact caption, so a renamed caption breaks every caller. First
        /// throws InvalidOperationException when no item matches.
        /// </summary>
        internal static void ClickMenu(TestEnvironment a_objEnv, string a_strText)
        {
            a_objEnv.PrimeLog.MenuItems.First(m => m.Text == a_strText).PerformClick();
        }

        /// <summary>Programs the logger on the cable through the Program form, as a user does; with
        /// a_blnLogging analogue 1's primary function logs every second (cyclic).</summary>
        internal static void ProgramLogger(TestEnvironment a_objEnv, string a_strSite, bool a_blnLogging)
        {
            ClickMenu(a_objEnv, "Program");
            // The form is read from the plug-in's frmProgram field, which the menu click fills, so
            // the click must come first.
            ProgramForm objForm = ((CLPrimeLog)a_objEnv.PrimeLog).frmProgram;
            Reflect.Field<TextBox>(objForm, "textSiteName").Text = a_strSite;
            // The Channels tab shows analogue 1 (closing the form later validates its fields under Mono).
            Reflect.Field<TabControl>(objForm, "tabControl1").SelectedIndex = 1;
            // Without a_blnLogging the mode and interval combos are left as the form loaded them.
            if (a_blnLogging)
            {
                Reflect.Field<ComboBox>(objForm, "comboMode").SelectedIndex = 3;       // cyclic
                Reflect.Field<ComboBox>(objForm, "comboInterval").SelectedIndex = 1;   // 1 sec
            }
            // The click returns only once the completion box has been answered by the
            // environment's timer, which is why its text can be asserted straight after.
            Reflect.Field<Button>(objForm, "buttonProgramNow").PerformClick();
            Assert.Contains("Program completed.", a_objEnv.Messages);
            objForm.Close();
            // Cleared so that a test's later checks see only the prompts raised after programming.
            a_objEnv.Messages.Clear();
        }

        /// <summary>
        /// Returns the frmReadback field set by the menu click. In dial-up mode the click opens
        /// site selection instead and this field stays null, as the modem tests check.
        /// </summary>
        internal static ReadbackForm OpenReadback(TestEnvironment a_objEnv)
        {
            ClickMenu(a_objEnv, "Readback");
            return ((CLPrimeLog)a_objEnv.PrimeLog).frmReadback;
        }

        private static string[] DataLines(TestEnvironment a_objEnv, string a_strSite)
        {
            // A missing file gives an empty array, so "nothing saved" and "no file written" look
            // the same to the tests.
            string strFile = Path.Combine(a_objEnv.Home, "Database", a_strSite + DataBase.DataSuffix);
            return File.Exists(strFile) ? File.ReadAllLines(strFile) : new string[0];
        }

        private static string EventsText(TestEnvironment a_objEnv, string a_strSite)
        {
            // Returning "" for a missing file keeps the Substring baseline in the first test valid
            // even before any event is saved.
            string strFile = Path.Combine(a_objEnv.Home, "Database", a_strSite + DataBase.EventsSuffix);
            return File.Exists(strFile) ? File.ReadAllText(strFile) : "";
        }

        [Fact]
        public void Readback_ReadConfigThenAllData_SavesReadingsOnceAndEvents()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramLogger(objEnv, "Bridge Street", true);
                // The one-second cyclic logging needs time to store readings, because the checks
                // below need at least two lines.
                Thread.Sleep(3000);     // a few readings are logged
                ReadbackForm objForm = OpenReadback(objEnv);

                Button objReadConfig = Reflect.Field<Button>(objForm, "buttonReadConfig");
                // The button must lie inside the client area, so the layout shows it without
                // scrolling before it is clicked.
                Assert.True(objForm.ClientRectangle.Contains(objReadConfig.Bounds));
                objReadConfig.PerformClick();
                // Over the cable, reading the configuration first asks for the logger to be
                // connected; the box is answered OK.
                Assert.Contains("Please connect the logger, then click OK.", objEnv.Messages);
                Assert.NotEqual("", Reflect.Field<TextBox>(objForm, "SerialNumber").Text);
                Assert.Equal("Bridge Street", Reflect.Field<TextBox>(objForm, "SiteName").Text);

                // Taken before readback so that only events appended afterwards are searched; this
                // relies on the events file being appended to, not rewritten.
                string strEventsBefore = EventsText(objEnv, "Bridge Street");
                Reflect.Field<Button>(objForm, "buttonReadback").PerformClick();

                // One box reports both logged data and event data, joined exactly as written here
                // with spaces and CR LF.
                Assert.Contains("Logged data : Readback completed \r\n Event data : Readback completed", objEnv.Messages);
                string[] arrLines = DataLines(objEnv, "Bridge Street");
                Assert.True(arrLines.Length >= 2);
                // A distinct count equal to the length means no line appears twice, so reading the
                // configuration before the data did not save any reading twice.
                Assert.Equal(arrLines.Length, arrLines.Distinct().Count());     // each reading saved once
                Assert.Contains("ConfigChanged", EventsText(objEnv, "Bridge Street").Substring(strEventsBefore.Length));
            }
        }

        [Fact]
        public void Readback_SinceLastRead_AddsOnlyNewerReadings()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramLogger(objEnv, "Mill Lane", true);
                Thread.Sleep(2000);
                ReadbackForm objForm = OpenReadback(objEnv);
                // The first readback uses whichever read option the form starts with.
                Reflect.Field<Button>(objForm, "buttonReadback").PerformClick();
                string[] arrFirst = DataLines(objEnv, "Mill Lane");
                Assert.NotEmpty(arrFirst);

                // Two more seconds of one-second logging give the second read newer readings to
                // fetch.
                Thread.Sleep(2000);
                Reflect.Field<RadioButton>(objForm, "radioReadSince").Checked = true;
                Reflect.Field<Button>(objForm, "buttonReadback").PerformClick();

                string[] arrAll = DataLines(objEnv, "Mill Lane");
                // The lines past the first read's count are the ones the second readback appended.
                string[] arrNew = arrAll.Skip(arrFirst.Length).ToArray();
                Assert.NotEmpty(arrNew);
                // The first comma field is compared as text in ordinal order, so this check holds
                // only while that field's text sorts in time order.
                string strLastTime = arrFirst.Max(l => l.Split(',')[0]);
                Assert.All(arrNew, l => Assert.True(string.CompareOrdinal(l.Split(',')[0], strLastTime) > 0, l));
            }
        }

        [Fact]
        public void Readback_BetweenDatesWithoutReadings_ReportsNoDataRead()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramLogger(objEnv, "Bridge Street", true);
                Thread.Sleep(2000);
                ReadbackForm objForm = OpenReadback(objEnv);
                Reflect.Field<RadioButton>(objForm, "radioReadBetween").Checked = true;
                // A window two to three days back ends before the logger was programmed, so it can
                // hold no readings.
                Reflect.Field<DateTimePicker>(objForm, "dtpStart").Value = DateTime.Now.AddDays(-3);
                Reflect.Field<DateTimePicker>(objForm, "dtpEnd").Value = DateTime.Now.AddDays(-2);
                Reflect.Field<Button>(objForm, "buttonReadback").PerformClick();

                // Only the logged-data part of the report is checked, by its prefix.
                Assert.Contains(objEnv.Messages, m => m.StartsWith("Logged data : No data read"));
                Assert.Empty(DataLines(objEnv, "Bridge Street"));
            }
        }

        [Fact]
        public void CurrentValues_ReadEveryTickUntilUnchecked()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramLogger(objEnv, "Bridge Street", true);
                ReadbackForm objForm = OpenReadback(objEnv);
                CheckBox objCheck = Reflect.Field<CheckBox>(objForm, "checkCurrentValues");
                TextBox objValue = Reflect.Field<TextBox>(objForm, "textAnalogue1");
                System.Windows.Forms.Timer objTimer = Reflect.Field<System.Windows.Forms.Timer>(objForm, "timer1");

                Assert.True(objForm.ClientRectangle.Contains(objCheck.Bounds));     // reachable before ticking
                // Checking the box must read a value straight away and start timer1; both are
                // asserted before any tick.
                objCheck.Checked = true;
                double dblValue;
                Assert.True(double.TryParse(objValue.Text, out dblValue), objValue.Text);
                Assert.Equal("mm", Reflect.Field<Label>(objForm, "labelAnalogue1Units").Text);
                Assert.True(objTimer.Enabled);

                // The box is blanked and timer1_Tick is called directly, which shows that each
                // tick reads again without waiting for the real interval.
                objValue.Text = "";
                Reflect.Call(objForm, "timer1_Tick", objTimer, EventArgs.Empty);
                Assert.True(double.TryParse(objValue.Text, out dblValue), objValue.Text);

                // Once unchecked, the timer is off, and a tick that still arrives must leave the
                // box untouched.
                objCheck.Checked = false;
                Assert.False(objTimer.Enabled);
                objValue.Text = "";
                Reflect.Call(objForm, "timer1_Tick", objTimer, EventArgs.Empty);
                Assert.Equal("", objValue.Text);
            }
        }

        [Fact]
        public void CurrentValues_TwoAnalogueChannels_EachReadingAndFlowInItsOwnBox()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                // analogue 1 a level sensor on a weir (a flow), analogue 2 the default pressure sensor
                ClickMenu(objEnv, "Program");
                ProgramForm objProgram = ((CLPrimeLog)objEnv.PrimeLog).frmProgram;
                // The logger type is chosen by the enLoggerType value used as an index, so the
                // combo's items must follow that enum's order.
                Reflect.Field<ComboBox>(objProgram, "comboLoggerType").SelectedIndex = (int)enLoggerType.Prime2_PnA_3_PlsOn;
                Reflect.Field<TabControl>(objProgram, "tabControl1").SelectedIndex = 1;
                // Each pair names a combo and the exact item text to pick, the channel first.
                // FindStringExact returns -1 for missing text, and that clears the selection
                // rather than failing here.
                foreach (string[] arrPick in new[] { new[] { "comboChannel", "Analogue 3" }, new[] { "comboSensorType", "Level 0-1 m" }, new[] { "comboApplication", "Rectangular weir" } })
                {
                    ComboBox objCombo = Reflect.Field<ComboBox>(objProgram, arrPick[0]);
                    objCombo.SelectedIndex = objCombo.FindStringExact(arrPick[1]);
                }
                Reflect.Field<Button>(objProgram, "buttonProgramNow").PerformClick();
                Assert.Contains("Program completed.", objEnv.Messages);
                // Messages is not cleared here, unlike in ProgramLogger; the checks below do not
                // read it.
                objProgram.Close();

                ReadbackForm objForm = OpenReadback(objEnv);
                Reflect.Field<CheckBox>(objForm, "checkCurrentValues").Checked = true;
                double dblValue;
                // The weir application turns Analogue 3's level into a flow in l/s, while Analogue
                // 2, left as it was, still reads in mm.
                Assert.Equal("l/s", Reflect.Field<Label>(objForm, "labelAnalogue3Units").Text);    // Flow 1
                Assert.True(double.TryParse(Reflect.Field<TextBox>(objForm, "textAnalogue3").Text, out dblValue));
                Assert.Equal("mm", Reflect.Field<Label>(objForm, "labelAnalogue2Units").Text);     // Analogue 2
                Assert.True(double.TryParse(Reflect.Field<TextBox>(objForm, "textAnalogue2").Text, out dblValue));
            }
        }

        /// <summary>Switches the plug-in to dial-up through its property page, as the properties dialog does.</summary>
        internal static void SwitchToDialup(TestEnvironment a_objEnv)
        {
            // Takes the first property page to be the comms page; if m_radDialup is not on it,
            // Reflect.Field throws.
            PWTabPage objPage = a_objEnv.PrimeLog.PropertyPages[0];
            Reflect.Field<RadioButton>(objPage.PropertyPageControl, "m_radDialup").Checked = true;
            a_objEnv.PrimeLog.ApplyProperties(null, new PlugInPropertiesEventArgs(objPage));
        }

        /// <summary>A logger that answers on a phone number, put there through the Logger stand-in.</summary>
        private static uint ProgramModemLogger(string a_strPhoneNumber, string a_strSite)
        {
            // Programs a modem logger directly, with no UI, so that a later readback over the
            // phone number finds this site and serial number.
            Logger objLogger = new Logger(new ModemPortSettings());
            objLogger.SetLoggerType(enLoggerType.D110P);
            objLogger.ThisPhoneNumber = a_strPhoneNumber;
            objLogger.SiteName = a_strSite;
            // Programming must report NoError, or the test stops before any form opens.
            Assert.Equal(enComms.NoError, objLogger.Program());
            return objLogger.SerialNumber;
        }

        [Fact]
        public void ModemReadback_TypedNumber_OpensReadbackOfThatLogger_ThenSiteIsListed()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                uint uintSerial = ProgramModemLogger("01234 567890", "Mill Lane");
                SwitchToDialup(objEnv);
                CLPrimeLog objPlugIn = (CLPrimeLog)objEnv.PrimeLog;

                ClickMenu(objEnv, "Readback");
                ReadSiteSelection objSelect = objPlugIn.frmReadSite;
                Assert.NotNull(objSelect);
                Assert.Null(objPlugIn.frmReadback);
                // With no known sites yet, the phone-number option starts selected.
                Assert.True(Reflect.Field<RadioButton>(objSelect, "radioPhoneNumber").Checked);
                Reflect.Field<TextBox>(objSelect, "txtPhoneNumber").Text = "01234 567890";
                Reflect.Field<Button>(objSelect, "btnOk").PerformClick();

                ReadbackForm objForm = objPlugIn.frmReadback;
                Assert.Equal("01234 567890", objForm.PhoneNumber);
                Reflect.Field<Button>(objForm, "buttonReadConfig").PerformClick();
                // Nothing in this test has raised a box so far, so an empty list shows that
                // reading over the modem asked for no cable connection.
                Assert.Empty(objEnv.Messages);      // no cable prompt over the modem
                Assert.Equal(uintSerial.ToString(), Reflect.Field<TextBox>(objForm, "SerialNumber").Text);
                Assert.Equal("Mill Lane", Reflect.Field<TextBox>(objForm, "SiteName").Text);
                objForm.Close();

                // the site read over the modem is now offered with its number
                ClickMenu(objEnv, "Readback");
                objSelect = objPlugIn.frmReadSite;
                TreeView objTree = Reflect.Field<TreeView>(objSelect, "trvSites");
                // Single requires exactly one site under the first root node: the one read over
                // the modem above.
                TreeNode objNode = objTree.Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Mill Lane", objNode.Text);
                // Now that a site is known, the stored-site option starts selected.
                Assert.True(Reflect.Field<RadioButton>(objSelect, "radioPhoneSite").Checked);
                // The handler is invoked with a left click two pixels inside the node's bounds, as
                // a real click would land, so the node is selected before OK.
                Reflect.Call(objSelect, "trvSites_MouseDown", objTree,
                    new MouseEventArgs(MouseButtons.Left, 1, objNode.Bounds.X + 2, objNode.Bounds.Y + 2, 0));
                Reflect.Field<Button>(objSelect, "btnOk").PerformClick();

                Assert.Equal("01234 567890", objPlugIn.frmReadback.PhoneNumber);
                Assert.Equal("Mill Lane", objPlugIn.frmReadback.NameOfSite);
            }
        }

        [Fact]
        public void ModemReadback_EmptyInput_ShowsMessageAndStays()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                SwitchToDialup(objEnv);
                ClickMenu(objEnv, "Readback");
                ReadSiteSelection objSelect = ((CLPrimeLog)objEnv.PrimeLog).frmReadSite;
                // Pressed with no site selected and no number typed.
                Reflect.Field<Button>(objSelect, "btnOk").PerformClick();

                Assert.Contains("Please select a site or enter a phone number.", objEnv.Messages);
                Assert.Null(((CLPrimeLog)objEnv.PrimeLog).frmReadback);
                // The selection form stays open, so the user can still choose a site or type a
                // number.
                Assert.False(objSelect.IsDisposed);
            }
        }
    }
}
