/*
 * Shows the auto-dial activity log in a plug-in form. The constructor keeps the auto-dial plug-in,
 * builds the controls, then loads into the list every line of the file that ActivityFile.Instance
 * names; Refresh reloads the file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using DalleRex.CommonLib;

namespace DalleRex.PrimeLogUI
{
	/// <summary>
	/// Shows the modem activity log that ActivityFile writes during auto-dial runs, one line a row.
	/// </summary>
	public class ActivityLogForm : Form, PlugIn.IPlugInForm
	{
		private ListBox			lstActivity;
		private Button			btnRefresh;
		private Button			btnClose;

		private PWAutoDial		m_objAutoDial;

		public ActivityLogForm(PWAutoDial a_objAutoDial)
		{
			// The UI culture is set before InitializeComponent so that the resources it applies
			// are looked up for the current culture.
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;

			m_objAutoDial = a_objAutoDial;

			InitializeComponent();

			LoadActivityLog();
		}

		#region IPlugInForm Members

		void DalleRex.PlugIn.IPlugInForm.ApplyProperties(object sender,
			DalleRex.PlugIn.PlugInPropertiesEventArgs e)
		{
		}

		PlugIn.IPlugBI DalleRex.PlugIn.IPlugInForm.SourcePlugIn
		{
			// The auto-dial object given to the constructor is reported as the source plug-in.
			get{return m_objAutoDial;}
		}

		bool DalleRex.PlugIn.IPlugInForm.CloseAfterCreate
		{
			get{return false;}
		}

		DalleRex.PlugIn.PWStatusBarPanel[] DalleRex.PlugIn.IPlugInForm.StatusBarPanels
		{
			get{return null;}
		}

		DalleRex.PlugIn.PWToolBar[] DalleRex.PlugIn.IPlugInForm.ToolBars
		{
			get{return null;}
		}

		PlugIn.PWTabPage[] DalleRex.PlugIn.IPlugInForm.PropertyPages
		{
			get{return null;}
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ActivityLogForm));
			this.lstActivity = new ListBox();
			this.btnRefresh = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			resources.ApplyResources(this.lstActivity, "lstActivity");
			this.lstActivity.Name = "lstActivity";
			this.lstActivity.HorizontalScrollbar = true;
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lstActivity);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.btnClose);
			this.Name = "ActivityLogForm";
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Fills the list with the lines of the activity log, the newest last.
		/// </summary>
		public void LoadActivityLog()
		{
			// Clearing first makes a refresh replace the rows instead of appending to them; with
			// no file the list stays empty.
			lstActivity.Items.Clear();
			string strFile = ActivityFile.Instance.FileName;
			if (File.Exists(strFile))
				lstActivity.Items.AddRange(File.ReadAllLines(strFile));
			// Scrolls to the last, newest line; an empty list has no last index, so it is skipped.
			if (lstActivity.Items.Count > 0)
				lstActivity.TopIndex = lstActivity.Items.Count - 1;
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			LoadActivityLog();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
