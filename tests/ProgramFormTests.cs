/*
 * Drives the host's program form through its own controls in xUnit tests, each inside a disposable
 * TestEnvironment that answers dialogs through its Answer delegate and records every message shown
 * in Messages. A test opens the form through the host's "Program" menu item and reaches the form's
 * private controls and handlers by name through Reflect. It sets those controls as a user would,
 * clicks Program Now, New Config or Read Config, then checks the messages, the files under the
 * environment's Home folder, and the setup that a fresh Logger reads back over the form's serial
 * port.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalleRex.PlugIn;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogUI;
using PrimeLogHost;
using Valmebex.SerialComms;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class ProgramFormTests
    {
        /// <summary>
        /// Text of the prompt shown when no logging mode is set: the weir test asserts it never
        /// appeared, and the refusal test expects it as the first message when the user answers No.
        /// </summary>
        private const string NoLoggingMode = "No logging mode is selected. Do you want to continue?";

        /// <summary>
        /// Finds the menu item by its exact text (First throws if none matches), clicks it, then
        /// returns the form that the host keeps after the click; the cast requires the host to be a
        /// CLPrimeLog.
        /// </summary>
        private static ProgramForm OpenProgramForm(TestEnvironment a_objEnv)
        {
            PWMenuItem objProgram = a_objEnv.PrimeLog.MenuItems.First(m => m.Text == "Program");
            objProgram.PerformClick();
            return ((CLPrimeLog)a_objEnv.PrimeLog).frmProgram;
        }

        /// <summary>
        /// Field names are passed as strings, so renaming a field of the form is not caught by the
        /// compiler, only when a test runs.
        /// </summary>
        private static T Get<T>(ProgramForm a_objForm, string a_strName)
        {
            return Reflect.Field<T>(a_objForm, a_strName);
        }

        /// <summary>Picks an item of one of the form's combo boxes by its text, as the user does.</summary>
        private static void Pick(ProgramForm a_objForm, string a_strCombo, string a_strItem)
        {
            ComboBox cbo = Get<ComboBox>(a_objForm, a_strCombo);
            // FindStringExact returns -1 for a missing item; setting SelectedIndex to -1 would
            // just clear the selection, so the assert fails first and names the combo and the
            // item.
            int intIndex = cbo.FindStringExact(a_strItem);
            Assert.True(intIndex >= 0, a_strCombo + " lacks " + a_strItem);
            cbo.SelectedIndex = intIndex;
        }

        /// <summary>The logger type (its change is confirmed by the environment's Yes), then the Channels tab on a channel.</summary>
        private static void ShowChannel(ProgramForm a_objForm, enLoggerType a_enType, string a_strChannel)
        {
            Get<TabControl>(a_objForm, "tabControl1").SelectedIndex = 0;
            // The enum value is used as the item index, so the combo's item order must follow the
            // numbering of enLoggerType.
            Get<ComboBox>(a_objForm, "comboLoggerType").SelectedIndex = (int)a_enType;
            Get<TabControl>(a_objForm, "tabControl1").SelectedIndex = 1;
            Pick(a_objForm, "comboChannel", a_strChannel);
        }

        /// <summary>Logging mode and interval of the shown channel's primary function.</summary>
        private static void SetLogging(ProgramForm a_objForm, string a_strMode, string a_strInterval)
        {
            Pick(a_objForm, "comboMode", a_strMode);
            Pick(a_objForm, "comboInterval", a_strInterval);
        }

        /// <summary>The text box of an application panel that the label names.</summary>
        private static TextBox PanelBox(Control a_objPanel, string a_strLabel)
        {
            // A label is paired with the text box on its row by equal Top values, so moving either
            // one off that row makes First throw.
            Label lbl = a_objPanel.Controls.OfType<Label>().First(l => l.Text == a_strLabel);
            return a_objPanel.Controls.OfType<TextBox>().First(t => t.Top == lbl.Top);
        }

        private static void Click(ProgramForm a_objForm, string a_strButton)
        {
            // PerformClick runs the button's Click handlers just as a user click would.
            Get<Button>(a_objForm, a_strButton).PerformClick();
        }

        /// <summary>The setup now in the simulated logger on the form's serial port.</summary>
        private static Logger ReadLogger(ProgramForm a_objForm)
        {
            // Built on the port settings the form holds now, so it reads whichever port the form
            // uses, including one changed after the form opened.
            Logger objLogger = new Logger(Get<SerialPortSettings>(a_objForm, "m_objSerialPortSettings"));
            Assert.Equal(enComms.CommsOK, objLogger.ReadConfig(true, false));
            return objLogger;
        }

        private static bool LoggerWritten(TestEnvironment a_objEnv)
        {
            // True only when the Loggers folder exists and holds at least one file; the Properties
            // test expects a file named after the port there, so false means nothing was written
            // to any port.
            string strFolder = Path.Combine(a_objEnv.Home, "Loggers");
            return Directory.Exists(strFolder) && Directory.GetFiles(strFolder).Length > 0;
        }

        [Fact]
        public void ProgramNow_WritesTheLoggerAndSavesTheSite()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                Assert.NotNull(objForm);
                // Names are the environment's; the site name also names the setup and events files
                // checked below.
                Reflect.Field<TextBox>(objForm, "textSiteName").Text = "Bridge Street";
                Reflect.Field<Button>(objForm, "buttonProgramNow").PerformClick();
                // Program Now must show the completion message, save the setup under the site's
                // name and put the site name in the logger.
                Assert.Contains("Program completed.", objEnv.Messages);
                Assert.True(File.Exists(Path.Combine(objEnv.Home, "Database", "Bridge Street.setup.xml")));
                Assert.Equal("Bridge Street", ReadLogger(objForm).SiteName);
                // a second site programmed from the same form: each site's events hold only its own ConfigChanged
                Reflect.Field<TextBox>(objForm, "textSiteName").Text = "Mill Lane";
                Reflect.Field<Button>(objForm, "buttonProgramNow").PerformClick();
                // Assert.Single with a predicate fails on zero matches and on more than one, so
                // each site's events file must hold exactly one ConfigChanged line.
                foreach (string strSite in new[] { "Bridge Street", "Mill Lane" })
                    Assert.Single(File.ReadAllLines(Path.Combine(objEnv.Home, "Database", strSite + ".events.csv")), l => l.Contains("ConfigChanged"));
            }
        }

        [Fact]
        public void Properties_NewPort_IsUsedByTheOpenProgramForm()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                // The dialog is disposed at the end of the using block; only its effect on the
                // form that is already open is checked.
                using (PropertiesDialog objDialog = new PropertiesDialog(objEnv.Host))
                {
                    // Item 4 is the port that the file check at the end expects as COM5.
                    Reflect.Field<ComboBox>(AutoDialSteps.PropertyPage(objDialog), "m_cboSerialPort").SelectedIndex = 4;
                    // OK_Click is called directly with the dialog as sender and empty event
                    // arguments.
                    Reflect.Call(objDialog, "OK_Click", objDialog, System.EventArgs.Empty);
                }
                Get<TextBox>(objForm, "textSiteName").Text = "Bridge Street";
                Click(objForm, "buttonProgramNow");

                Assert.Contains("Program completed.", objEnv.Messages);
                // Exactly one file, named for the new port, shows that the open form wrote only
                // there and not to the port it opened with.
                Assert.Equal(new[] { "COM5.logger" }, Directory.GetFiles(Path.Combine(objEnv.Home, "Loggers")).Select(Path.GetFileName));
            }
        }

        [Fact]
        public void ProgramNow_WeirValueTypedInItsPanelIsProgrammed()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                Get<TextBox>(objForm, "textSiteName").Text = "Mill Weir";
                ShowChannel(objForm, enLoggerType.Prime2_PnA_2_PlsOn, "Analogue 3");
                Pick(objForm, "comboSensorType", "Level 0-1 m");
                Pick(objForm, "comboApplication", "Rectangular weir");
                // The panel is reached by its field name; its boxes are found by their labels
                // through PanelBox.
                Control objPanel = Get<Control>(objForm, "m_objRectWeir");
                PanelBox(objPanel, "Weir width:").Text = "1.25";
                PanelBox(objPanel, "Crest height:").Text = "0.4";
                // With Cyclic picked, Program Now must not ask about a missing logging mode, which
                // the DoesNotContain below checks.
                SetLogging(objForm, "Cyclic", "15 min");
                Click(objForm, "buttonProgramNow");

                Assert.Contains("Program completed.", objEnv.Messages);
                Assert.DoesNotContain(NoLoggingMode, objEnv.Messages);
                // Analogue 3 on this logger type is read from the PrimePlusAnaOn1 slot of the
                // logger's channels.
                Channel objChannel = ReadLogger(objForm).LoggChannel[(int)enChanNum.PrimePlusAnaOn1];
                RectangularWeir objWeir = Assert.IsType<RectangularWeir>(objChannel.AnaSensor.Application);
                // Float equality is exact, so the typed texts must come back as exactly the floats
                // 1.25f and 0.4f.
                Assert.Equal(1.25f, objWeir.Width);
                Assert.Equal(0.4f, objWeir.CrestHeight);
                // Index 0 of m_objLoggerData holds the primary logging function, the one
                // SetLogging sets.
                Assert.Equal(enLogFuncMode.Cyclic, objChannel.m_objLoggerData[0].LoggingMode);
            }
        }

        [Fact]
        public void ProgramNow_FlowMeterTypeAndCalibrationAreProgrammed()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                ShowChannel(objForm, enLoggerType.Prime2_PnA_2_PlsOn, "Digital 1");
                Control objPanel = Get<Control>(objForm, "m_objFlowMeter");
                // Digital 1 shows the flow meter panel without any application being picked first.
                Assert.True(objPanel.Visible);
                // A pulse-and-direction meter takes the paired channel for its direction input.
                objPanel.Controls.OfType<ComboBox>().First().SelectedItem = "Pulse and direction meter";
                PanelBox(objPanel, "Calibration factor (FCAL):").Text = "2.5";
                // Digital 2 drops out of the channel list once it serves as the direction input.
                Assert.Equal(new[] { "Digital 1", "Analogue 3" }, Get<ComboBox>(objForm, "comboChannel").Items.Cast<string>());
                Click(objForm, "buttonProgramNow");

                Assert.Contains("Program completed.", objEnv.Messages);
                Logger objLogger = ReadLogger(objForm);
                Channel objChannel = objLogger.LoggChannel[(int)enChanNum.PrimePlusDig1];
                FlowMeter objMeter = Assert.IsType<FlowMeter>(objChannel.DigSensor.Application);
                // The paired meter type is stored as sensor number 2 on the digital sensor.
                Assert.Equal(2, objChannel.DigSensor.SensorNumber);
                Assert.Equal(2.5f, objMeter.FCAL);
                // The PrimeDigO1 slot must then be marked unavailable in the logger.
                Assert.False(objLogger.LoggChannel[(int)enChanNum.PrimeDigO1].ChannelAvailable);
            }
        }

        [Fact]
        public void Application_ShowsItsOwnPanel()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                // Every application panel of the form; each check expects at most one of them to
                // be visible.
                string[] arrPanels = { "m_objFlowMeter", "m_objRainGauge", "m_objPump", "m_objOverflowSensor", "m_objRectWeir",
                    "m_objConstRectWeir", "m_objVNotchWeir", "m_objVenturiChannel", "m_objPolynomialFormula" };
                // Picks an application and asserts that exactly its panel is visible, or none when
                // the panel name is null; the Visible getter is false while any parent is hidden,
                // so this checks what is actually shown.
                System.Action<string, string> Check = (strApplication, strPanel) =>
                {
                    Pick(objForm, "comboApplication", strApplication);
                    Assert.Equal(strPanel == null ? new string[0] : new[] { strPanel },
                        arrPanels.Where(p => Get<Control>(objForm, p).Visible).ToArray());
                };

                // The digital applications are checked on Digital 1 of a pulse-on logger.
                ShowChannel(objForm, enLoggerType.Prime2_PnA_2_PlsOn, "Digital 1");
                Check("Rain gauge", "m_objRainGauge");
                Check("Pump", "m_objPump");
                Check("Overflow", "m_objOverflowSensor");
                Check("Flow meter", "m_objFlowMeter");

                // The analogue applications need Analogue 3 with a level sensor type picked first.
                Pick(objForm, "comboChannel", "Analogue 3");
                Pick(objForm, "comboSensorType", "Level 0-1 m");
                Check("Rectangular weir", "m_objRectWeir");
                Check("Constricted rectangular weir", "m_objConstRectWeir");
                Check("V-notch weir", "m_objVNotchWeir");
                Check("Venturi channel", "m_objVenturiChannel");
                Check("Polynomial formula", "m_objPolynomialFormula");
                Check("Level below datum", null);
            }
        }

        [Fact]
        public void LoggerType_ListsItsChannelsAndPhoneFields()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                // Sets the type, compares the whole channel list with the expected names in order,
                // then returns to the first tab, since the phone group reads as hidden while its
                // tab is not shown.
                System.Action<enLoggerType, string[], bool> Check = (enType, arrChannels, blnPhone) =>
                {
                    // The first expected channel is picked, so the list cannot be empty.
                    ShowChannel(objForm, enType, arrChannels[0]);
                    Assert.Equal(arrChannels, Get<ComboBox>(objForm, "comboChannel").Items.Cast<string>());
                    Get<TabControl>(objForm, "tabControl1").SelectedIndex = 0;
                    Assert.Equal(blnPhone, Get<GroupBox>(objForm, "grpPhone").Visible);
                };

                // Expected lists per type: 1, 2, 3 and 6 channels; only the modem types show the
                // phone fields.
                Check(enLoggerType.LoggerZero, new[] { "Analogue 3" }, false);
                Check(enLoggerType.Prime2_PnA_1_PlsOn, new[] { "Digital 1", "Digital 2" }, false);
                Check(enLoggerType.Prime2_PnA_2_PlsOnModem, new[] { "Digital 1", "Digital 2", "Analogue 3" }, true);
                Check(enLoggerType.Prime2_PnA_3_Modem, new[] { "Digital 1", "Digital 2", "Analogue 3", "Digital 4", "Digital 5", "Analogue 6" }, true);

                // Declining the change keeps the logger type.
                objEnv.Answer = f => DialogResult.No;
                Get<ComboBox>(objForm, "comboLoggerType").SelectedIndex = (int)enLoggerType.LoggerZero;
                // The type stays at Prime2_PnA_3_Modem, the last one the checks above set.
                Assert.Equal((int)enLoggerType.Prime2_PnA_3_Modem, Get<ComboBox>(objForm, "comboLoggerType").SelectedIndex);
            }
        }

        [Fact]
        public void ReadConfig_BringsTheProgrammedSetupBackIntoTheForm()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                // A modem type is used so the phone numbers are programmed and can be read back.
                ShowChannel(objForm, enLoggerType.Prime2_PnA_2_PlsOnModem, "Analogue 3");
                SetLogging(objForm, "Stop when full", "5 min");
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 0;
                Get<TextBox>(objForm, "textSiteName").Text = "Reservoir";
                Get<TextBox>(objForm, "textNotes").Text = "east inlet";
                Get<TextBox>(objForm, "txtPhoneNumber").Text = "01234 567890";
                Get<TextBox>(objForm, "txtPhone1").Text = "0800 111";
                Get<RadioButton>(objForm, "radioMoreThan").Checked = true;
                Get<TextBox>(objForm, "textSeconds").Text = "45";
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 1;
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 0;
                Click(objForm, "buttonProgramNow");
                // The serial number shown after programming is taken from the logger, so the read
                // must bring back the same one.
                string strSerial = Get<TextBox>(objForm, "textSerNo").Text;
                // New Config, confirmed by the default answer, clears the form; the site name
                // check proves the reset.
                Click(objForm, "buttonNewConfig");
                Assert.Equal("", Get<TextBox>(objForm, "textSiteName").Text);
                // Clearing the seconds box means the 45 seen after the read can only come from the
                // logger.
                Get<TextBox>(objForm, "textSeconds").Text = "";

                // Cleared so that the read's only message can be matched exactly.
                objEnv.Messages.Clear();
                Click(objForm, "buttonReadConfig");

                Assert.Equal(new[] { "Please connect the logger, then click OK." }, objEnv.Messages);
                // A non-empty serial keeps the equality below from passing on two empty boxes.
                Assert.NotEqual("", strSerial);
                Assert.Equal(strSerial, Get<TextBox>(objForm, "textSerNo").Text);
                Assert.Equal("Reservoir", Get<TextBox>(objForm, "textSiteName").Text);
                Assert.Equal("east inlet", Get<TextBox>(objForm, "textNotes").Text);
                Assert.Equal("PrimeLog 2 P+A 2 Pulse Modem", Get<ComboBox>(objForm, "comboLoggerType").Text);
                Assert.Equal("01234 567890", Get<TextBox>(objForm, "txtPhoneNumber").Text);
                Assert.Equal("0800 111", Get<TextBox>(objForm, "txtPhone1").Text);
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 1;
                // Picking the channel loads its logging mode and interval into the boxes checked
                // next.
                Pick(objForm, "comboChannel", "Analogue 3");
                Assert.Equal("Stop when full", Get<ComboBox>(objForm, "comboMode").Text);
                Assert.Equal("5 min", Get<ComboBox>(objForm, "comboInterval").Text);

                // the clock sync read is the one programmed; one picked then stays shown after Program Now and is programmed
                Assert.True(Get<RadioButton>(objForm, "radioMoreThan").Checked);
                Assert.Equal("45", Get<TextBox>(objForm, "textSeconds").Text);
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 0;
                // Never replaces the programmed More Than setting; it must stay checked after
                // Program Now and come back after a reset and a read.
                Get<RadioButton>(objForm, "radioNever").Checked = true;
                Click(objForm, "buttonProgramNow");
                Assert.True(Get<RadioButton>(objForm, "radioNever").Checked);
                Click(objForm, "buttonNewConfig");
                Click(objForm, "buttonReadConfig");
                Assert.True(Get<RadioButton>(objForm, "radioNever").Checked);
            }
        }

        [Fact]
        public void ReadConfig_OverTheModem_ReadsTheSitePickedAfterANumberWasTyped()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                // Switches the environment to dial-up reading before the form opens.
                ReadbackTests.SwitchToDialup(objEnv);
                ProgramForm objForm = OpenProgramForm(objEnv);
                // Set without switching tabs, so the type change is confirmed by the default
                // answer.
                Get<ComboBox>(objForm, "comboLoggerType").SelectedIndex = (int)enLoggerType.Prime2_PnA_2_PlsOnModem;
                Get<TextBox>(objForm, "textSiteName").Text = "Reservoir";
                Get<TextBox>(objForm, "txtPhoneNumber").Text = "01234 567890";
                Click(objForm, "buttonProgramNow");
                Click(objForm, "buttonNewConfig");

                // in the site dialog a number is typed, then the site radio and the site are picked, then OK
                objEnv.Answer = f =>
                {
                    if (!(f is ReadSiteSelection))
                        return TestEnvironment.DefaultAnswer(f);
                    // A number is typed in phone number mode, and then site mode is chosen, so the
                    // read must use the picked site and not the typed 0555 000.
                    Reflect.Field<RadioButton>(f, "radioPhoneNumber").PerformClick();
                    Reflect.Field<TextBox>(f, "txtPhoneNumber").Text = "0555 000";
                    Reflect.Field<RadioButton>(f, "radioPhoneSite").PerformClick();
                    TreeView objTree = Reflect.Field<TreeView>(f, "trvSites");
                    // The first site under the first node of the sites tree.
                    TreeNode objNode = objTree.Nodes[0].Nodes[0];
                    // The mouse-down handler is called directly with a left click two pixels
                    // inside the node's bounds, as a user click on the node would raise it.
                    Reflect.Call(f, "trvSites_MouseDown", objTree, new MouseEventArgs(MouseButtons.Left, 1, objNode.Bounds.X + 2, objNode.Bounds.Y + 2, 0));
                    Reflect.Field<Button>(f, "btnOk").PerformClick();
                    return DialogResult.OK;
                };
                Click(objForm, "buttonReadConfig");

                // After the read the form stays open, no readback form is left, and the fields
                // hold the programmed site's values.
                Assert.False(objForm.IsDisposed);
                Assert.Null(((CLPrimeLog)objEnv.PrimeLog).frmReadback);
                Assert.Equal("Reservoir", Get<TextBox>(objForm, "textSiteName").Text);
                Assert.Equal("01234 567890", Get<TextBox>(objForm, "txtPhoneNumber").Text);
            }
        }

        [Fact]
        public void ReadConfig_WithNoLoggerConnected_LeavesAnEmptyLogger()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                Get<TextBox>(objForm, "textSiteName").Text = "Nowhere";
                // Nothing has been programmed, so the read finds no logger.
                Click(objForm, "buttonReadConfig");

                // The form shows an empty serial number and the plain PrimeLog type, and the read
                // writes no logger file.
                Assert.Equal("", Get<TextBox>(objForm, "textSerNo").Text);
                Assert.Equal("PrimeLog", Get<ComboBox>(objForm, "comboLoggerType").Text);
                Assert.False(LoggerWritten(objEnv));
            }
        }

        [Fact]
        public void NewConfig_ResetsTheFormOnlyWhenConfirmed()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                ShowChannel(objForm, enLoggerType.Prime2_PnA_3_Modem, "Digital 4");
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 0;
                Get<TextBox>(objForm, "textSiteName").Text = "Old Site";

                // With No the reset is declined and the typed site name stays.
                objEnv.Answer = f => DialogResult.No;
                Click(objForm, "buttonNewConfig");
                Assert.Equal("Old Site", Get<TextBox>(objForm, "textSiteName").Text);

                objEnv.Answer = TestEnvironment.DefaultAnswer;
                Click(objForm, "buttonNewConfig");
                Assert.Equal("", Get<TextBox>(objForm, "textSiteName").Text);
                // The reset type offers only Analogue 3, the same list the LoggerZero type shows.
                Assert.Equal("PrimeLog", Get<ComboBox>(objForm, "comboLoggerType").Text);
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 1;
                Assert.Equal(new[] { "Analogue 3" }, Get<ComboBox>(objForm, "comboChannel").Items.Cast<string>());
            }
        }

        [Fact]
        public void ProgramNow_RefusesInvalidSetups()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                // Clears the messages, clicks Program Now and requires the given text as the first
                // message, no completion message and no logger file; no refusal below programs
                // anything, so LoggerWritten stays false between the checks.
                System.Action<string> Refused = strMessage =>
                {
                    objEnv.Messages.Clear();
                    Click(objForm, "buttonProgramNow");
                    Assert.Equal(strMessage, objEnv.Messages.First());
                    Assert.DoesNotContain("Program completed.", objEnv.Messages);
                    Assert.False(LoggerWritten(objEnv));
                };

                // A slash in the site name is refused.
                Get<TextBox>(objForm, "textSiteName").Text = "North/South";
                Refused("The site name contains characters that are not allowed. Please enter a different name.");
                Get<TextBox>(objForm, "textSiteName").Text = "North";

                // A logger that logs nothing is programmed only when the user says so.
                objEnv.Answer = f => DialogResult.No;
                Refused(NoLoggingMode);
                objEnv.Answer = TestEnvironment.DefaultAnswer;

                // A modem type without a phone number is refused.
                ShowChannel(objForm, enLoggerType.Prime2_PnA_2_PlsOnModem, "Analogue 3");
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 0;
                Refused("No phone number has been entered for this logger.");
                Get<TextBox>(objForm, "txtPhoneNumber").Text = "01234 567890";

                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 1;
                Pick(objForm, "comboChannel", "Analogue 3");
                // Event logging outside thresholds with an interval of None is refused, and the
                // message names the channel and the primary function.
                Get<CheckBox>(objForm, "checkBoxEvents").Checked = true;
                Get<RadioButton>(objForm, "radioOutThresh").Checked = true;
                SetLogging(objForm, "Cyclic", "None");
                Refused("No measurement interval set. Channel: Analogue 3\nLogging Function: Primary\nEvent logging is enabled, so a measurement interval must be set.");

                Pick(objForm, "comboInterval", "1 min");
                TextBox txtLow = Get<TextBox>(objForm, "textLowThresh"), txtHigh = Get<TextBox>(objForm, "textHighThresh");
                txtLow.Text = "500";
                // Each threshold handler is called directly after its text is set, with fresh
                // event arguments.
                Reflect.Call(objForm, "textLowThresh_Update", txtLow, new CancelEventArgs());
                txtHigh.Text = "200";
                Reflect.Call(objForm, "textHighThresh_Update", txtHigh, new CancelEventArgs());
                // A low threshold of 500 above a high one of 200 is refused with the threshold and
                // deadband message.
                Refused("The low threshold must be below the high threshold, and the deadband at most half the gap between them. Channel: Analogue 3\nLogging Function: Primary");
            }
        }

        [Fact]
        public void ProgramNow_AFailureLeavesTheFormUsable()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                // More Than with "abc" seconds cannot be programmed.
                Get<RadioButton>(objForm, "radioMoreThan").Checked = true;
                Get<TextBox>(objForm, "textSeconds").Text = "abc";
                Click(objForm, "buttonProgramNow");
                Assert.DoesNotContain("Program completed.", objEnv.Messages);
                // After the failed attempt the cursor must be back to the default.
                Assert.Equal(Cursors.Default, objForm.Cursor);

                // With a valid number of seconds the same form then programs.
                Get<TextBox>(objForm, "textSeconds").Text = "30";
                Click(objForm, "buttonProgramNow");
                Assert.Contains("Program completed.", objEnv.Messages);
            }
        }

        [Fact]
        public void Offset_NegativeKeepsItsSignWhenShownAgainAndProgrammed()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                ShowChannel(objForm, enLoggerType.LoggerZero, "Analogue 3");
                TextBox txtOffset = Get<TextBox>(objForm, "textOffset");
                txtOffset.Text = "-250";
                // The handler is run once on the typed negative value.
                Reflect.Call(objForm, "textOffset_TextChanged", txtOffset, new CancelEventArgs());
                // the channel shown again, then its offset box tabbed through
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 0;
                Get<TabControl>(objForm, "tabControl1").SelectedIndex = 1;
                // The redisplayed offset keeps its sign and has three decimals: -250 is shown as
                // "-250.000".
                Assert.Equal("-250.000", txtOffset.Text);
                // Running the handler again on the shown text must not drop the sign before
                // programming.
                Reflect.Call(objForm, "textOffset_TextChanged", txtOffset, new CancelEventArgs());
                Click(objForm, "buttonProgramNow");

                // The programmed offset read from the logger must still be negative.
                Assert.True(ReadLogger(objForm).LoggChannel[(int)enChanNum.PrimePlusAnaOn1].AnaSensor.Sensor.Offset < 0);
            }
        }

        [Fact]
        public void SensorAndWeirValues_OutOfRangeAreRefused()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                ShowChannel(objForm, enLoggerType.Prime2_PnA_2_PlsOn, "Analogue 3");
                Pick(objForm, "comboSensorType", "Current 4-20 mA");
                objEnv.Messages.Clear();
                TextBox txtPCal = Get<TextBox>(objForm, "textPCal");
                txtPCal.Text = "25";
                CancelEventArgs objArgs = new CancelEventArgs();
                // For a 4-20 mA sensor a value of 25 makes the handler set Cancel and show one out
                // of range message.
                Reflect.Call(objForm, "textPCal_TextChanged", txtPCal, objArgs);
                Assert.True(objArgs.Cancel);
                Assert.Equal(new[] { "The value is out of range for this sensor." }, objEnv.Messages);

                objEnv.Messages.Clear();
                Pick(objForm, "comboSensorType", "Level 0-1 m");
                Pick(objForm, "comboApplication", "Rectangular weir");
                Control objPanel = Get<Control>(objForm, "m_objRectWeir");
                // A crest height of 0.2 allows a maximum head below 2.5 × 0.2 = 0.5, so 0.6 must
                // be refused.
                PanelBox(objPanel, "Crest height:").Text = "0.2";
                PanelBox(objPanel, "Maximum head:").Text = "0.6";
                objArgs = new CancelEventArgs();
                // The panel's change handler is called with the panel as sender and must set
                // Cancel.
                Reflect.Call(objForm, "objRectWeir_Changed", objPanel, objArgs);
                Assert.True(objArgs.Cancel);
                Assert.Equal(new[] { "The maximum head should be less than 2.5 times the crest height." }, objEnv.Messages);
            }
        }
    }
}
