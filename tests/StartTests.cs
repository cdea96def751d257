/*
 * Checks what starting the plug-ins and confirming the properties dialog leave behind. The first
 * test reads the top menu's items and the calibration defaults written to the config file, then
 * arms the auto-dial schedule through its command. The second sets the comms page to dial-up, a
 * port and alarm receive, and runs the dialog's OK handler. It then checks the saved config, the
 * disabled Autocal item, the re-armed schedule and the auto-dial form, and finally that a newly
 * opened dialog shows the saved choices.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DalleRex.PlugIn;
using DalleRex.PrimeLogUI;
using PrimeLogHost;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_BuildsThePrimeLogMenu_WritesCalibrationDefaults_AndHandsCommsToAutoDial()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                MenuItem objTop = objEnv.Host.Menu.MenuItems.Cast<MenuItem>().First(m => m.Text == "PrimeLog");
                // The whole caption list must match in order, the "-" separator included.
                Assert.Equal(new[] { "Program", "Readback", "Autocal...", "-", "Reset", "AutoDial...", "Modem Log..." },
                    objTop.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());

                ConfigFile objConfig = new ConfigFile();
                // The defaults are compared as stored strings, so "0.3" and "0.30" would not
                // match.
                Assert.Equal("0.3", objConfig.GetString(CLPrimeLog.CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "spanV", ""));
                Assert.Equal("2.0", objConfig.GetString(CLPrimeLog.CHLORINE_CALIBRATION_SETTINGS_CONFIG_SECTION, "gain", ""));

                // PWAutoDial took the host's database, and arming the schedule works only with the
                // port settings CLPrimeLog's Init handed it.
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                Assert.Same(objEnv.Database, objAutoDial.Database);
                objAutoDial.AutoDialEnabled = true;
                // The command is sent through Exec, as the host sends commands; the result and the
                // status text together show that the schedule is armed.
                Assert.True(objEnv.AutoDial.Exec(new PlugCmd(null, "PWAutoDial", "initialiseautodial", null)));
                Assert.Equal("Auto dial activated", objAutoDial.NotificationStatusText);
                // Stops the timer that arming started, so that it cannot fire while this test
                // ends.
                objAutoDial.StopTimer();
            }
        }

        [Fact]
        public void Properties_OK_SavesDialUp_DisablesAutocal_TellsAutoDial_AndReopensWithTheSavedValues()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                PWAutoDial objAutoDial = (PWAutoDial)objEnv.AutoDial;
                // Enabled before OK because the status check after OK expects the schedule to be
                // armed again.
                objAutoDial.AutoDialEnabled = true;
                using (PropertiesDialog objDialog = new PropertiesDialog(objEnv.Host))
                {
                    ModemSetupControl objPage = AutoDialSteps.PropertyPage(objDialog);
                    Reflect.Field<RadioButton>(objPage, "m_radDialup").Checked = true;
                    // Index 2 must be saved as CommPort 3, as the config assertion below expects.
                    Reflect.Field<ComboBox>(objPage, "m_cboSerialPort").SelectedIndex = 2;
                    Reflect.Field<CheckBox>(objPage, "m_chkAlarmReceive").Checked = true;
                    // The OK handler is called directly, so the dialog never runs a modal loop.
                    Reflect.Call(objDialog, "OK_Click", objDialog, EventArgs.Empty);
                }

                ConfigFile objConfig = new ConfigFile();
                Assert.Equal(enCommsSettings.Dialup, (enCommsSettings)Enum.Parse(typeof(enCommsSettings), objConfig.GetString("PrimeLog", "CommSettings", "")));
                Assert.Equal(3, objConfig.GetByte("PrimeLog", "CommPort", 0));
                // In dial-up mode the Autocal menu item is disabled.
                Assert.False(AutoDialSteps.Menu(objEnv, "Autocal...").Enabled);
                // the schedule is armed again with the new port settings
                Assert.Equal("Auto dial activated", objAutoDial.NotificationStatusText);

                // PWAutoDial now dials over the modem: its form lets the schedule be enabled.
                objAutoDial.Objects.Add(new AutoDialObject("Weir North", DalleRex.CommonData.ObjectType.Site));
                AutoDialSteps.Menu(objEnv, "AutoDial...").PerformClick();
                Assert.True(Reflect.Field<CheckBox>(objAutoDial.frmAutoDial, "chkEnabled").Enabled);
                objAutoDial.frmAutoDial.Close();

                // A new dialog loads from the saved settings, so its controls must show the
                // choices made in the first one.
                using (PropertiesDialog objDialog = new PropertiesDialog(objEnv.Host))
                {
                    ModemSetupControl objPage = AutoDialSteps.PropertyPage(objDialog);
                    Assert.True(Reflect.Field<RadioButton>(objPage, "m_radDialup").Checked);
                    Assert.Equal(2, Reflect.Field<ComboBox>(objPage, "m_cboSerialPort").SelectedIndex);
                    Assert.True(Reflect.Field<CheckBox>(objPage, "m_chkAlarmReceive").Checked);
                }
            }
        }
    }
}
