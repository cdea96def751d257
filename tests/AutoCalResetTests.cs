using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DalleRex.PrimeLogUI;
using Valmebex.Utilities;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class AutoCalResetTests
    {
        private static AutoCalForm OpenAutoCal(TestEnvironment a_objEnv)
        {
            ReadbackTests.ClickMenu(a_objEnv, "Autocal...");
            return ((CLPrimeLog)a_objEnv.PrimeLog).frmAutoCal;
        }

        private static double Number(AutoCalForm a_objForm, string a_strTextBox)
        {
            return double.Parse(Reflect.Field<TextBox>(a_objForm, a_strTextBox).Text, CultureInfo.CurrentCulture);
        }

        [Fact]
        public void AutoCal_ShowsReadingsAndWritesTheOffsetForTheReferenceValue()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ReadbackTests.ProgramLogger(objEnv, "Bridge Street", true);
                AutoCalForm objForm = OpenAutoCal(objEnv);
                Assert.NotNull(objForm);
                Assert.Equal("Bridge Street", Reflect.Field<TextBox>(objForm, "txtSiteName").Text);
                Assert.True(Reflect.Field<CheckBox>(objForm, "chkAnalogue1").Checked);
                double dblRaw = Number(objForm, "txtReadingOne");
                Assert.Equal(dblRaw, Number(objForm, "txtCurrentReadingOne"), 2);   // no offset yet

                double dblReference = Math.Round(dblRaw - 0.5, 2);
                Reflect.Field<TextBox>(objForm, "txtValueOne").Text = dblReference.ToString("F2", CultureInfo.CurrentCulture);
                Reflect.Field<Button>(objForm, "btnAutoCal").PerformClick();
                Assert.True(objForm.IsDisposed);

                // the logger now reads the reference value
                objForm = OpenAutoCal(objEnv);
                Assert.Equal(dblReference, Number(objForm, "txtCurrentReadingOne"), 1);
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
                Assert.True(objForm == null || objForm.IsDisposed);
            }
        }

        /// <summary>Keeps the reset's progress form open (the test environment would answer it like a dialog).</summary>
        private static string ReadConfigSerialNumber(TestEnvironment a_objEnv)
        {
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
                Assert.Contains("This resets the logger to its factory settings; its setup and logged data are lost. Do you want to continue?", objEnv.Messages);
                Assert.DoesNotContain("Reset failed.", objEnv.Messages);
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
                Assert.True(objEnv.WaitFor(() => objEnv.Host.Enabled, 5000));
            }
        }

        [Fact]
        public void Reset_AnsweredNo_KeepsTheLogger()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ReadbackTests.ProgramLogger(objEnv, "Bridge Street", false);
                objEnv.Answer = f => DialogResult.No;
                ReadbackTests.ClickMenu(objEnv, "Reset");
                Assert.Empty(Application.OpenForms.OfType<ProgressForm>());

                objEnv.Answer = TestEnvironment.DefaultAnswer;
                Assert.NotEqual("", ReadConfigSerialNumber(objEnv));
            }
        }
    }
}
