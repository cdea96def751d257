using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using PrimeLogHost;

namespace PrimeLogUI.Tests
{
    /// <summary>
    /// A fresh data folder and the host stand-in with both plug-ins started, as the program starts them.
    /// Modal message boxes and dialogs that open meanwhile are answered by <see cref="Answer"/> and recorded.
    /// </summary>
    internal sealed class TestEnvironment : IDisposable
    {
        public readonly string Home = Path.Combine(Path.GetTempPath(), "primelog-test-" + Guid.NewGuid().ToString("N"));
        public readonly HostForm Host;
        public readonly List<string> Messages = new List<string>();
        /// <summary>How an opened modal window is answered; the default presses OK (Yes where the box asks yes or no).</summary>
        public Func<Form, DialogResult> Answer = DefaultAnswer;
        private readonly Timer m_objTimer = new Timer { Interval = 50 };

        public TestEnvironment(bool a_blnServer = false)
        {
            Environment.SetEnvironmentVariable("PRIMELOG_HOME", Home);
            Directory.CreateDirectory(Home);
            Host = new HostForm(Path.Combine(Home, "Database"), a_blnServer);
            Host.Show();
            m_objTimer.Tick += (s, e) => AnswerModalWindows();
            m_objTimer.Start();
            Host.StartPlugIns();
        }

        public IPlugBI PrimeLog { get { return Host.PlugIns.First(p => p.PlugID == "PrimeLog"); } }
        public IPlugBI AutoDial { get { return Host.PlugIns.First(p => p.PlugID == "PWAutoDial"); } }
        public DataBase Database { get { return (DataBase)((IHostBI)Host).GetAppInfo().Database; } }

        /// <summary>Pumps window messages until the condition holds (or the time runs out).</summary>
        public bool WaitFor(Func<bool> a_objCondition, int a_intMilliseconds = 20000)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(a_intMilliseconds);
            while (!a_objCondition())
            {
                if (DateTime.Now > dtEnd)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        public static DialogResult DefaultAnswer(Form a_objForm)
        {
            FieldInfo objButtons = a_objForm.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance);
            MessageBoxButtons enButtons = objButtons != null ? (MessageBoxButtons)objButtons.GetValue(a_objForm) : MessageBoxButtons.OK;
            return enButtons == MessageBoxButtons.YesNo || enButtons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
        }

        private void AnswerModalWindows()
        {
            foreach (Form objForm in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!objForm.Modal || !objForm.Visible)
                    continue;
                FieldInfo objText = objForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Messages.Add(objText != null ? (string)objText.GetValue(objForm) : objForm.GetType().Name);
                objForm.DialogResult = Answer(objForm);
            }
        }

        public void Dispose()
        {
            try
            {
                foreach (Form objForm in Application.OpenForms.Cast<Form>().Where(f => f != Host).ToList())
                    objForm.Close();
                Host.Close();
                Application.DoEvents();   // messages left by the closed forms would end the next test's first modal box
            }
            finally
            {
                m_objTimer.Stop();
                ((DalleRex.PrimeLogUI.PWAutoDial)AutoDial).StopTimer();   // the host's exit would end it; a later test's run must not meet it
            }
            Environment.SetEnvironmentVariable("PRIMELOG_HOME", null);
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}
