using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalleRex.PlugIn;
using DalleRex.PrimeLogUI;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class ProgramFormTests
    {
        private static ProgramForm OpenProgramForm(TestEnvironment a_objEnv)
        {
            PWMenuItem objProgram = a_objEnv.PrimeLog.MenuItems.First(m => m.Text == "Program");
            objProgram.PerformClick();
            return ((CLPrimeLog)a_objEnv.PrimeLog).frmProgram;
        }

        [Fact]
        public void ProgramNow_WritesTheLoggerAndSavesTheSite()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                ProgramForm objForm = OpenProgramForm(objEnv);
                Assert.NotNull(objForm);
                Reflect.Field<TextBox>(objForm, "textSiteName").Text = "Bridge Street";
                Reflect.Field<Button>(objForm, "buttonProgramNow").PerformClick();

                Assert.Contains("Program completed.", objEnv.Messages);
                Assert.True(File.Exists(Path.Combine(objEnv.Home, "Database", "Bridge Street.setup.xml")));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(objEnv.Home, "Loggers")));
            }
        }
    }
}
