/*
 * Creates each form the two plug-ins hand out by index and checks that it has a caption, a client
 * area wider than 200 and taller than 100, and text on every button-type control and group box.
 * This shows that each form's layout and captions were applied when it was built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DalleRex.PlugIn;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// Depth-first, each control before its children, recursing through every nested container.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control a_objParent)
        {
            foreach (Control objControl in a_objParent.Controls)
            {
                yield return objControl;
                foreach (Control objChild in AllControls(objControl))
                    yield return objChild;
            }
        }

        [Fact]
        public void EveryForm_AppliesItsLayoutAndCaptions()
        {
            using (TestEnvironment objEnv = new TestEnvironment())
            {
                List<Form> objForms = new List<Form>();
                // Indexes 0 to 3 of the logger plug-in and 0 to 1 of the auto-dial plug-in are the
                // forms checked; the auto-dial forms get no database.
                for (int i = 0; i <= 3; i++)
                    objForms.Add((Form)objEnv.PrimeLog.CreateForm(i, objEnv.Database));
                for (int i = 0; i <= 1; i++)
                    objForms.Add((Form)objEnv.AutoDial.CreateForm(i, null));

                foreach (Form objForm in objForms)
                {
                    Assert.False(string.IsNullOrEmpty(objForm.Text), objForm.Name);
                    Assert.True(objForm.ClientSize.Width > 200 && objForm.ClientSize.Height > 100, objForm.Name);
                    // ButtonBase covers buttons, check boxes and radio buttons, so each of them
                    // needs a caption as well.
                    foreach (Control objControl in AllControls(objForm).Where(c => c is ButtonBase || c is GroupBox))
                        Assert.False(string.IsNullOrEmpty(objControl.Text), objForm.Name + "." + objControl.Name);
                    objForm.Dispose();
                }
            }
        }
    }
}
