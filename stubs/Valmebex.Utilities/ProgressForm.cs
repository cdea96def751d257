// Stand-in for Valmebex.Utilities' ProgressForm: a progress window with a title, a subtitle line
// (e.g. the name of what is being worked on), a message, an item count with a progress bar (or a
// marquee when the length is unknown), a small busy animation and a Cancel button. Its setters and
// CloseEx may be called from worker threads: they are passed to the window's thread when needed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.Utilities
{
    public class ProgressForm : Form
    {
        public delegate void Cancel();

        /// <summary>Raised when the user presses Cancel (shown only when AllowCancel).</summary>
        public event Cancel evtCancel;

        private readonly Label m_lblTitle;
        private readonly Label m_lblSubTitle;
        private readonly Label m_lblMessage;
        private readonly Label m_lblItems;
        private readonly Label m_lblAnimation;
        private readonly ProgressBar m_objProgressBar;
        private readonly Button m_btnCancel;
        private readonly Timer m_objAnimationTimer;
        private int m_intAnimationStep;
        private Form m_objDialogOwner;

        public ProgressForm()
        {
            Text = "Progress";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 172);

            m_lblTitle = NewLabel("lblTitle", 10, 260);
            m_lblTitle.Font = new Font(Font, FontStyle.Bold);
            m_lblAnimation = NewLabel("lblAnimation", 10, 80);
            m_lblAnimation.Left = 290;
            m_lblAnimation.TextAlign = ContentAlignment.MiddleRight;
            m_lblSubTitle = NewLabel("lblSubTitle", 36, 356);
            m_lblMessage = NewLabel("lblMessage", 62, 356);
            m_lblItems = NewLabel("lblItems", 88, 356);

            m_objProgressBar = new ProgressBar();
            m_objProgressBar.Name = "progressBar";
            m_objProgressBar.Location = new Point(12, 112);
            m_objProgressBar.Size = new Size(356, 18);
            m_objProgressBar.Minimum = 0;
            m_objProgressBar.Maximum = 100;
            m_objProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_btnCancel = new Button();
            m_btnCancel.Name = "btnCancel";
            m_btnCancel.Text = "Cancel";
            m_btnCancel.Size = new Size(80, 26);
            m_btnCancel.Location = new Point(288, 138);
            m_btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_btnCancel.Visible = false;
            m_btnCancel.Click += new EventHandler(btnCancel_Click);

            Controls.AddRange(new Control[] { m_lblTitle, m_lblAnimation, m_lblSubTitle, m_lblMessage, m_lblItems, m_objProgressBar, m_btnCancel });

            m_objAnimationTimer = new Timer();
            m_objAnimationTimer.Interval = 400;
            m_objAnimationTimer.Tick += new EventHandler(AnimationTimer_Tick);
        }

        #region Properties (safe from any thread)

        /// <summary>Whether the subtitle line shows.</summary>
        public bool SubTitleOnOff
        {
            get { return m_lblSubTitle.Visible; }
            set { OnUiThread(delegate { m_lblSubTitle.Visible = value; }); }
        }

        /// <summary>The heading of the window.</summary>
        public string Title
        {
            get { return m_lblTitle.Text; }
            set { OnUiThread(delegate { m_lblTitle.Text = value ?? ""; Refresh(); }); }
        }

        /// <summary>The current message.</summary>
        public string Message
        {
            get { return m_lblMessage.Text; }
            set { OnUiThread(delegate { m_lblMessage.Text = value ?? ""; Refresh(); }); }
        }

        /// <summary>Number of items done so far.</summary>
        public int NoOfItems
        {
            get { return m_objProgressBar.Value; }
            set { OnUiThread(delegate { SetPosition(value); }); }
        }

        /// <summary>Number of items in all.</summary>
        public int MaxItems
        {
            get { return m_objProgressBar.Maximum; }
            set
            {
                OnUiThread(delegate
                {
                    m_objProgressBar.Style = ProgressBarStyle.Blocks;
                    m_objProgressBar.Maximum = Math.Max(1, value);
                    SetPosition(m_objProgressBar.Value);
                });
            }
        }

        /// <summary>Position of the progress bar (same count as NoOfItems).</summary>
        public int Value
        {
            get { return m_objProgressBar.Value; }
            set { OnUiThread(delegate { SetPosition(value); }); }
        }

        /// <summary>Whether the Cancel button shows.</summary>
        public bool AllowCancel
        {
            get { return m_btnCancel.Visible; }
            set { OnUiThread(delegate { m_btnCancel.Visible = value; m_btnCancel.Enabled = value; }); }
        }

        #endregion

        #region Methods

        /// <summary>One more item done.</summary>
        public void Increment()
        {
            OnUiThread(delegate { SetPosition(m_objProgressBar.Value + 1); });
        }

        /// <summary>Closes the window (from any thread); a window shown with ShowDialogEx gives its owner back.</summary>
        public void CloseEx()
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new MethodInvoker(CloseEx));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            m_objAnimationTimer.Stop();
            Close();
            ReleaseOwner();
        }

        /// <summary>
        /// Shows the window over its owner as a dialog (the owner takes no input until CloseEx) and
        /// returns at once, so that the caller can go on with the work the window reports.
        /// </summary>
        public void ShowDialogEx(IWin32Window a_objOwner)
        {
            Form objOwner = a_objOwner as Form;
            if (objOwner == null && a_objOwner != null)
                objOwner = Control.FromHandle(a_objOwner.Handle) as Form;
            if (objOwner != null)
            {
                m_objDialogOwner = objOwner;
                objOwner.Enabled = false;
                StartPosition = FormStartPosition.Manual;
                Location = new Point(objOwner.Left + (objOwner.Width - Width) / 2, objOwner.Top + (objOwner.Height - Height) / 2);
            }
            if (!Visible)
            {
                if (objOwner != null)
                    Show(objOwner);
                else
                    Show();
            }
            Refresh();
        }

        /// <summary>
        /// Shows the window as a dialog over its owner until it closes. The wait pumps messages itself
        /// rather than entering Mono's modal loop, in which a message box shown by the code that closes
        /// the window never gets its input.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window a_objOwner)
        {
            ShowDialogEx(a_objOwner);
            while (!IsDisposed && Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return DialogResult;
        }

        /// <summary>Sets the message; with a_blnFitLength the window widens so the whole text shows.</summary>
        public void SetTextAndLength(string a_strText, bool a_blnFitLength)
        {
            OnUiThread(delegate
            {
                m_lblMessage.Text = a_strText ?? "";
                if (a_blnFitLength)
                {
                    int intWidth = TextRenderer.MeasureText(m_lblMessage.Text, m_lblMessage.Font).Width + 24;
                    if (intWidth > ClientSize.Width)
                        ClientSize = new Size(Math.Min(intWidth, Screen.PrimaryScreen.WorkingArea.Width - 40), ClientSize.Height);
                    m_lblMessage.Width = ClientSize.Width - 24;
                    m_lblSubTitle.Width = ClientSize.Width - 24;
                    m_lblItems.Width = ClientSize.Width - 24;
                }
                Refresh();
            });
        }

        /// <summary>Shows the name of what is being worked on in the subtitle line.</summary>
        public void UpdateNameOfFile(string a_strName)
        {
            OnUiThread(delegate { m_lblSubTitle.Text = a_strName ?? ""; Refresh(); });
        }

        /// <summary>Stops and hides the busy animation.</summary>
        public void HideAnimation()
        {
            OnUiThread(delegate
            {
                m_objAnimationTimer.Stop();
                m_lblAnimation.Visible = false;
            });
        }

        /// <summary>Turns the progress bar into a marquee (work of unknown length) and hides the item count.</summary>
        public void ShowMarquee()
        {
            OnUiThread(delegate
            {
                m_objProgressBar.Style = ProgressBarStyle.Marquee;
                m_objProgressBar.MarqueeAnimationSpeed = 50;
                m_lblItems.Text = "";
            });
        }

        #endregion

        #region Private

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (m_lblAnimation.Visible)
                m_objAnimationTimer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_objAnimationTimer.Stop();
            ReleaseOwner();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_objAnimationTimer.Dispose();
            base.Dispose(disposing);
        }

        private Label NewLabel(string a_strName, int a_intTop, int a_intWidth)
        {
            Label objLabel = new Label();
            objLabel.Name = a_strName;
            objLabel.AutoSize = false;
            objLabel.AutoEllipsis = true;
            objLabel.Location = new Point(12, a_intTop);
            objLabel.Size = new Size(a_intWidth, 20);
            objLabel.TextAlign = ContentAlignment.MiddleLeft;
            return objLabel;
        }

        // Runs the change here, or on the window's thread when called from another one (without
        // waiting, so a worker never blocks on a busy window thread).
        private void OnUiThread(MethodInvoker a_objAction)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(a_objAction);
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            a_objAction();
        }

        private void SetPosition(int a_intValue)
        {
            if (m_objProgressBar.Style == ProgressBarStyle.Marquee)
                m_objProgressBar.Style = ProgressBarStyle.Blocks;
            int intValue = Math.Max(m_objProgressBar.Minimum, Math.Min(m_objProgressBar.Maximum, a_intValue));
            m_objProgressBar.Value = intValue;
            m_lblItems.Text = string.Format("{0} / {1}", intValue, m_objProgressBar.Maximum);
            m_objProgressBar.Refresh();
            m_lblItems.Refresh();
        }

        private void ReleaseOwner()
        {
            if (m_objDialogOwner != null)
            {
                Form objOwner = m_objDialogOwner;
                m_objDialogOwner = null;
                if (!objOwner.IsDisposed)
                {
                    objOwner.Enabled = true;
                    objOwner.Activate();
                }
            }
        }

        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            m_intAnimationStep = (m_intAnimationStep + 1) % 4;
            m_lblAnimation.Text = new string('.', m_intAnimationStep);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel objHandler = evtCancel;
            if (objHandler != null)
                objHandler();
        }

        #endregion
    }
}
