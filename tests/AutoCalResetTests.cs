/*
 * Exercises the PrimeLog Autocal form and the logger Reset command by clicking menus and buttons
 * and setting controls that Reflect.Field finds by field name. Each test builds its own
 * TestEnvironment and, where it needs one, programs a logger with ReadbackTests.ProgramLogger. The
 * Autocal tests enter a reference half a unit below or above a raw reading, then reopen the form
 * to check that the current reading now matches it. The Reset tests check the confirmation text,
 * the "Reset failed." message and whether a logger still answers a configuration read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogUI;
using Valmebex.Utilities;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class AutoCalResetTests
    {
        /// <summary>
        /// Clicks the "Autocal..." menu and returns the form held in CLPrimeLog.frmAutoCal. When
        /// the form refuses to open, the caller may get null or a disposed form, and the
        /// no-pressure-channel test allows for both.
        /// </summary>
        private static AutoCalForm OpenAutoCal(TestEnvironment a_objEnv)
        {
            ReadbackTests.ClickMenu(a_objEnv, "Autocal...");
            return ((CLPrimeLog)a_objEnv.PrimeLog).frmAutoCal;
        }

        /// <summary>
        /// Parses in the current culture, the same one Enter formats with, so under a comma culture
        /// "9,74" reads back as 9.74.
        /// </summary>
        private static double Number(AutoCalForm a_objForm, string a_strTextBox)
        {
            return double.Parse(Reflect.Field<TextBox>(a_objForm, a_strTextBox).Text, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Writes two decimals, so 9.7412 goes in as "9.74". Callers round their reference with
        /// Math.Round(…, 2) first so that the entered text and the asserted number agree.
        /// </summary>
        private static void Enter(AutoCalForm a_objForm, string a_strTextBox, double a_dblValue)
        {
            Reflect.Field<TextBox>(a_objForm, a_strTextBox).Text = a_dblValue.ToString("F2", CultureInfo.CurrentCulture);
        }

        [Fact]
        public void AutoCal_ShowsReadingsAndWritesTheOffsetForTheReferenceValue()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                // With true, analogue 1 is logging, as chkAnalogue1 then shows. With false, as in
                // the refusal test below, the Autocal form will not open.
                ReadbackTests.ProgramLogger(objEnv, "Bridge Street", true);
                AutoCalForm objForm = OpenAutoCal(objEnv);
                Assert.NotNull(objForm);
                Assert.Equal("Bridge Street", Reflect.Field<TextBox>(objForm, "txtSiteName").Text);
                Assert.True(Reflect.Field<CheckBox>(objForm, "chkAnalogue1").Checked);
                // With no offset yet, the current reading equals the raw reading to two decimal
                // places.
                double dblRaw = Number(objForm, "txtReadingOne");
                Assert.Equal(dblRaw, Number(objForm, "txtCurrentReadingOne"), 2);   // no offset yet

                // The reference is half a unit below the raw reading and rounded the way Enter
                // writes it: a raw 10.237 gives 9.74.
                double dblReference = Math.Round(dblRaw - 0.5, 2);
                Enter(objForm, "txtValueOne", dblReference);
                Reflect.Field<Button>(objForm, "btnAutoCal").PerformClick();
                // A successful calibration closes and disposes the form, so each check that
                // follows reopens it.
                Assert.True(objForm.IsDisposed);

                // the logger now reads the reference value
                objForm = OpenAutoCal(objEnv);
                // The tolerance of 0.02 leaves room for the two-decimal rounding of both the
                // reading and the reference.
                Assert.Equal(dblReference, Number(objForm, "txtCurrentReadingOne"), 0.02);

                // so it does for a reference above the raw reading (the offset keeps its sign)
                dblReference = Math.Round(Number(objForm, "txtReadingOne") + 0.5, 2);
                Enter(objForm, "txtValueOne", dblReference);
                Reflect.Field<Button>(objForm, "btnAutoCal").PerformClick();
                Assert.Equal(dblReference, Number(OpenAutoCal(objEnv), "txtCurrentReadingOne"), 0.02);
            }
        }

        [Fact]
        public void AutoCal_BothChannels_EachIsConvertedInItsOwnUnits()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                // a "PrimeLog 2 P+A 3 Portable": analogue 1 (Analogue 3) in mm, analogue 2 (Analogue 6) in cm, both logging
                ReadbackTests.ClickMenu(objEnv, "Program");
                ProgramForm objProgram = ((CLPrimeLog)objEnv.PrimeLog).frmProgram;
                Reflect.Field<TextBox>(objProgram, "textSiteName").Text = "Dual Street";
                // The enum value is used as the combo index, so the combo's item order has to
                // follow enLoggerType.
                Reflect.Field<ComboBox>(objProgram, "comboLoggerType").SelectedIndex = (int)enLoggerType.DualT;
                Reflect.Field<TabControl>(objProgram, "tabControl1").SelectedIndex = 1;
                // Selects an item by its exact text. A missing item makes FindStringExact return
                // -1, which clears the selection instead of throwing.
                Action<string, string> Pick = (strCombo, strItem) =>
                {
                    ComboBox cbo = Reflect.Field<ComboBox>(objProgram, strCombo);
                    cbo.SelectedIndex = cbo.FindStringExact(strItem);
                };
                // For each channel, comboChannel is picked first, then units, mode and interval,
                // so those settings apply to that channel. Analogue 6 gets centimetres and
                // Analogue 3 millimetres.
                foreach (string strChannel in new[] { "Analogue 6", "Analogue 3" })
                {
                    Pick("comboChannel", strChannel);
                    Pick("comboUnits", strChannel == "Analogue 6" ? "centimetres" : "millimetres");
                    Pick("comboMode", "Cyclic");
                    Pick("comboInterval", "1 min");
                }
                Reflect.Field<Button>(objProgram, "buttonProgramNow").PerformClick();
                Assert.Contains("Program completed.", objEnv.Messages);
                objProgram.Close();

                AutoCalForm objForm = OpenAutoCal(objEnv);
                Assert.Equal("mm", Reflect.Field<Label>(objForm, "lblA1units").Text);
                Assert.Equal("cm", Reflect.Field<Label>(objForm, "lblA2Units").Text);
                Assert.True(Reflect.Field<CheckBox>(objForm, "chkAnalogue2").Checked);
                // One reference is below its raw reading and one above, so each channel's offset
                // is checked with its own sign and in its own units.
                double dblReferenceOne = Math.Round(Number(objForm, "txtReadingOne") - 0.5, 2);
                double dblReferenceTwo = Math.Round(Number(objForm, "txtReadingTwo") + 0.5, 2);
                Enter(objForm, "txtValueOne", dblReferenceOne);
                Enter(objForm, "txtValueTwo", dblReferenceTwo);
                Reflect.Field<Button>(objForm, "btnAutoCal").PerformClick();

                objForm = OpenAutoCal(objEnv);
                Assert.Equal(dblReferenceOne, Number(objForm, "txtCurrentReadingOne"), 0.02);
                Assert.Equal(dblReferenceTwo, Number(objForm, "txtCurrentReadingTwo"), 0.02);
            }
        }

        [Fact]
        public void AutoCal_WithoutALoggingPressureChannel_SaysSoAndCloses()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ReadbackTests.ProgramLogger(objEnv, "Bridge Street", false);
                AutoCalForm objForm = OpenAutoCal(objEnv);

                Assert.Contains(objEnv.Messages, m => m.StartsWith("Auto calibration cannot be performed"));
                // Either no form was stored, or it was already disposed when it refused to open.
                Assert.True(objForm == null || objForm.IsDisposed);
            }
        }

        /// <summary>Keeps the reset's progress form open (the test environment would answer it like a dialog).</summary>
        private static string ReadConfigSerialNumber(TestEnvironment a_objEnv)
        {
            // Opens the readback form, clicks Read Config and returns the serial number text. The
            // Reset tests read an empty result as "no logger answered".
            ReadbackForm objForm = ReadbackTests.OpenReadback(a_objEnv);
            Reflect.Field<Button>(objForm, "buttonReadConfig").PerformClick();
            return Reflect.Field<TextBox>(objForm, "SerialNumber").Text;
        }

        [Fact]
        public void Reset_Confirmed_ClearsTheLoggerAndClosesTheProgressForm()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ReadbackTests.ProgramLogger(objEnv, "Bridge Street", false);
                ReadbackTests.ClickMenu(objEnv, "Reset");      // returns when the progress form closes
                // The environment's default answer accepts this confirmation, so the reset goes
                // ahead.
                Assert.Contains("This resets the logger to its factory settings; its setup and logged data are lost. Do you want to continue?", objEnv.Messages);
                Assert.DoesNotContain("Reset failed.", objEnv.Messages);
                // Progress forms may still be listed in OpenForms, but none may still be visible.
                Assert.DoesNotContain(Application.OpenForms.OfType<ProgressForm>(), f => f.Visible);
                Assert.Equal("", ReadConfigSerialNumber(objEnv));       // no logger answers any more
            }
        }

        [Fact]
        public void Reset_WithNoLoggerConnected_SaysResetFailed()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ReadbackTests.ClickMenu(objEnv, "Reset");
                Assert.Contains("Reset failed.", objEnv.Messages);
                // After the failed reset, the host form has to be enabled again within 5000 ms.
                Assert.True(objEnv.WaitFor(() => objEnv.Host.Enabled, 5000));

                // after a successful reset, the next failing one says so once
                ReadbackTests.ProgramLogger(objEnv, "Bridge Street", false);
                ReadbackTests.ClickMenu(objEnv, "Reset");
                // The first of these resets clears the programmed logger, so the second finds no
                // logger to reset.
                ReadbackTests.ClickMenu(objEnv, "Reset");
                Assert.True(objEnv.WaitFor(() => objEnv.Host.Enabled, 5000));
                // Assert.Single passes only if exactly one message equals "Reset failed.".
                Assert.Single(objEnv.Messages, "Reset failed.");
            }
        }

        [Fact]
        public void Reset_AnsweredNo_KeepsTheLogger()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ReadbackTests.ProgramLogger(objEnv, "Bridge Street", false);
                // From here every dialog is answered No, so the reset confirmation is declined and
                // no progress form appears.
                objEnv.Answer = f => DialogResult.No;
                ReadbackTests.ClickMenu(objEnv, "Reset");
                Assert.Empty(Application.OpenForms.OfType<ProgressForm>());

                objEnv.Answer = TestEnvironment.DefaultAnswer;
                // A non-empty serial number shows that the logger still answers.
                Assert.NotEqual("", ReadConfigSerialNumber(objEnv));
            }
        }
    }
}
