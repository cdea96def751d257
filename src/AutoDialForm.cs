/*
 * Shows a dialog for editing the auto-dial schedule and the list of sites held by the PWAutoDial
 * plug-in passed to the constructor. The constructor stops the plug-in's timer and fills the tree
 * and controls from it. Event handlers then write interval, start time, clock-update flag and site
 * list straight into that shared object while the operator edits. OK saves those values and
 * activates auto-dial. Cancel and every close reload the saved settings and restart the timer only
 * if auto-dial is enabled.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using DalleRex.PlugIn;
using DalleRex.CommonLib;
using DalleRex.CommonData;
using DalleRex.PrimeLogUI.Config;

namespace DalleRex.PrimeLogUI
{
	/// <summary>
	/// Summary description for AutoDial.
	/// </summary>
	public class AutoDialForm : System.Windows.Forms.Form, IPlugInForm
	{
		#region Static Variables
		/// <summary>
		/// Localised strings are looked up here, and tree-node texts such as the root caption are
		/// compared with these lookups.
		/// </summary>
		private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("PrimeLogUI.Language", System.Reflection.Assembly.GetExecutingAssembly());
		#endregion

		#region Member Variables
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.GroupBox grpWhenToDial;
		private System.Windows.Forms.GroupBox groupDays;
		private System.Windows.Forms.RadioButton radioSaturday;
		private System.Windows.Forms.RadioButton radioFriday;
		private System.Windows.Forms.RadioButton radioThursday;
		private System.Windows.Forms.RadioButton radioWednesday;
		private System.Windows.Forms.RadioButton radioTuesday;
		private System.Windows.Forms.RadioButton radioMonday;
		private System.Windows.Forms.RadioButton radioSunday;
		private System.Windows.Forms.RadioButton radioWeekly;
		private System.Windows.Forms.RadioButton radioDaily;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.TreeView m_objAutoSitesTree;
		private System.Windows.Forms.CheckBox chkAutoUpdate;
		/// <summary>
		/// Written into the plug-in's Interval by the Daily and Weekly radio clicks.
		/// </summary>
		private System.TimeSpan m_objOneDay = new TimeSpan(1, 0, 0, 0);
		private System.TimeSpan m_objSevenDays = new TimeSpan(7, 0, 0, 0);
		private System.Windows.Forms.TreeNode m_objRootNode;
		private PWAutoDial m_objAutoDial;
		private const int intHourPart = 3;
		/// <summary>
		/// Set by MouseDown and read by the tree's Click handler, the context menu and the Remove
		/// command, so it always refers to the node under the last mouse press.
		/// </summary>
		private System.Windows.Forms.TreeNode m_trnClickedNode;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.DateTimePicker dtpSel;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.CheckBox chkResume;
		private System.Windows.Forms.TextBox txtResumeSite;
		private DalleRexHeader dalleRexHeader1;
		private System.Windows.Forms.Panel pnlOptions;
		/// <summary>
		/// When false, the enabled, resume and resume-site controls stay disabled, and a dropped
		/// site does not re-enable them.
		/// </summary>
		private bool m_blnModemComms;

		private IPlugBI m_objSourcePlugIn;

		/// <summary>
		/// Tree drops are raised through this event, and the form subscribes its own handler in the
		/// constructor, so any outside subscriber receives the same drops.
		/// </summary>
		public event DragEventHandler OnPublicDragDrop;
		#endregion

		#region Construction & Destruction
		public AutoDialForm(IPlugBI a_objSourcePlugIn, bool a_blnModemComms, bool blnHasRemoteDatabase)
		{
			// Sets the UI culture to the regional culture so resourceManager returns strings for
			// the user's locale.
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			m_objSourcePlugIn = a_objSourcePlugIn;
			InitializeComponent();

			if (blnHasRemoteDatabase)
			{
				this.Text = this.Text + System.String.Format(" ({0})", resourceManager.GetString("srLocalOnly"));
			}

			m_objRootNode = new TreeNode(resourceManager.GetString("srAutoDialSites"), 0, 0);
			m_objAutoSitesTree.Nodes.Clear();
			m_objAutoSitesTree.Nodes.Add(m_objRootNode);

			this.OnPublicDragDrop += new DragEventHandler(AutoDial_DragDrop);
			// The plug-in must be a PWAutoDial; otherwise the cast yields null and the next line
			// throws.
			m_objAutoDial = a_objSourcePlugIn as PWAutoDial;
			chkEnabled.Checked = m_objAutoDial.AutoDialEnabled;
			chkResume.Checked = m_objAutoDial.ResumeAutoDial;
			txtResumeSite.Text = m_objAutoDial.ResumeSite;
			m_blnModemComms = a_blnModemComms;
			chkEnabled.Enabled = m_blnModemComms;

			chkResume.Enabled = m_blnModemComms;
			txtResumeSite.Enabled = m_blnModemComms;

			// The timer stays stopped while the dialog is open; RestartAutoDial sets the status
			// text back when the form closes with auto-dial enabled.
			m_objAutoDial.NotificationStatusText = resourceManager.GetString("srAutoDialDeactivated");
			m_objAutoDial.StopTimer();
			PopulateControl();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoDialForm));
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.m_objAutoSitesTree = new System.Windows.Forms.TreeView();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.grpWhenToDial = new System.Windows.Forms.GroupBox();
			this.dtpSel = new System.Windows.Forms.DateTimePicker();
			this.radioWeekly = new System.Windows.Forms.RadioButton();
			this.radioDaily = new System.Windows.Forms.RadioButton();
			this.lblTime = new System.Windows.Forms.Label();
			this.groupDays = new System.Windows.Forms.GroupBox();
			this.radioSaturday = new System.Windows.Forms.RadioButton();
			this.radioFriday = new System.Windows.Forms.RadioButton();
			this.radioThursday = new System.Windows.Forms.RadioButton();
			this.radioWednesday = new System.Windows.Forms.RadioButton();
			this.radioTuesday = new System.Windows.Forms.RadioButton();
			this.radioMonday = new System.Windows.Forms.RadioButton();
			this.radioSunday = new System.Windows.Forms.RadioButton();
			this.chkAutoUpdate = new System.Windows.Forms.CheckBox();
			this.chkResume = new System.Windows.Forms.CheckBox();
			this.txtResumeSite = new System.Windows.Forms.TextBox();
			this.dalleRexHeader1 = new DalleRex.CommonLib.DalleRexHeader();
			this.pnlOptions = new System.Windows.Forms.Panel();
			this.grpWhenToDial.SuspendLayout();
			this.groupDays.SuspendLayout();
			this.pnlOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkEnabled
			// 
			this.chkEnabled.AccessibleDescription = null;
			this.chkEnabled.AccessibleName = null;
			resources.ApplyResources(this.chkEnabled, "chkEnabled");
			this.chkEnabled.BackgroundImage = null;
			this.chkEnabled.Font = null;
			this.chkEnabled.Name = "chkEnabled";
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.AccessibleDescription = null;
			this.btnOk.AccessibleName = null;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.BackgroundImage = null;
			this.btnOk.Font = null;
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// m_objAutoSitesTree
			// 
			this.m_objAutoSitesTree.AccessibleDescription = null;
			this.m_objAutoSitesTree.AccessibleName = null;
			this.m_objAutoSitesTree.AllowDrop = true;
			resources.ApplyResources(this.m_objAutoSitesTree, "m_objAutoSitesTree");
			this.m_objAutoSitesTree.BackgroundImage = null;
			this.m_objAutoSitesTree.ContextMenu = this.contextMenu;
			this.m_objAutoSitesTree.Font = null;
			this.m_objAutoSitesTree.ItemHeight = 16;
			this.m_objAutoSitesTree.Name = "m_objAutoSitesTree";
			this.m_objAutoSitesTree.Sorted = true;
			this.m_objAutoSitesTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_objAutoSitesTree_DragDrop);
			this.m_objAutoSitesTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_objAutoSitesTree_MouseDown);
			this.m_objAutoSitesTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_objAutoSitesTree_DragEnter);
			this.m_objAutoSitesTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.m_objAutoSitesTree_ItemDrag);
			this.m_objAutoSitesTree.Click += new System.EventHandler(this.m_objAutoSitesTree_Click);
			// 
			// contextMenu
			// 
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// grpWhenToDial
			// 
			this.grpWhenToDial.AccessibleDescription = null;
			this.grpWhenToDial.AccessibleName = null;
			resources.ApplyResources(this.grpWhenToDial, "grpWhenToDial");
			this.grpWhenToDial.BackgroundImage = null;
			this.grpWhenToDial.Controls.Add(this.dtpSel);
			this.grpWhenToDial.Controls.Add(this.radioWeekly);
			this.grpWhenToDial.Controls.Add(this.radioDaily);
			this.grpWhenToDial.Controls.Add(this.lblTime);
			this.grpWhenToDial.Controls.Add(this.groupDays);
			this.grpWhenToDial.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpWhenToDial.Font = null;
			this.grpWhenToDial.Name = "grpWhenToDial";
			this.grpWhenToDial.TabStop = false;
			// 
			// dtpSel
			// 
			this.dtpSel.AccessibleDescription = null;
			this.dtpSel.AccessibleName = null;
			resources.ApplyResources(this.dtpSel, "dtpSel");
			this.dtpSel.BackgroundImage = null;
			this.dtpSel.CalendarFont = null;
			this.dtpSel.Font = null;
			this.dtpSel.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpSel.Name = "dtpSel";
			this.dtpSel.ShowUpDown = true;
			this.dtpSel.ValueChanged += new System.EventHandler(this.dtpSel_ValueChanged);
			// 
			// radioWeekly
			// 
			this.radioWeekly.AccessibleDescription = null;
			this.radioWeekly.AccessibleName = null;
			resources.ApplyResources(this.radioWeekly, "radioWeekly");
			this.radioWeekly.BackgroundImage = null;
			this.radioWeekly.Font = null;
			this.radioWeekly.Name = "radioWeekly";
			this.radioWeekly.Click += new System.EventHandler(this.radioWeekly_Click);
			this.radioWeekly.CheckedChanged += new System.EventHandler(this.radioWeekly_CheckedChanged);
			// 
			// radioDaily
			// 
			this.radioDaily.AccessibleDescription = null;
			this.radioDaily.AccessibleName = null;
			resources.ApplyResources(this.radioDaily, "radioDaily");
			this.radioDaily.BackgroundImage = null;
			this.radioDaily.Checked = true;
			this.radioDaily.Font = null;
			this.radioDaily.Name = "radioDaily";
			this.radioDaily.TabStop = true;
			this.radioDaily.Click += new System.EventHandler(this.radioDaily_Click);
			this.radioDaily.CheckedChanged += new System.EventHandler(this.radioDaily_CheckedChanged);
			// 
			// lblTime
			// 
			this.lblTime.AccessibleDescription = null;
			this.lblTime.AccessibleName = null;
			resources.ApplyResources(this.lblTime, "lblTime");
			this.lblTime.Font = null;
			this.lblTime.Name = "lblTime";
			// 
			// groupDays
			// 
			this.groupDays.AccessibleDescription = null;
			this.groupDays.AccessibleName = null;
			resources.ApplyResources(this.groupDays, "groupDays");
			this.groupDays.BackgroundImage = null;
			this.groupDays.Controls.Add(this.radioSaturday);
			this.groupDays.Controls.Add(this.radioFriday);
			this.groupDays.Controls.Add(this.radioThursday);
			this.groupDays.Controls.Add(this.radioWednesday);
			this.groupDays.Controls.Add(this.radioTuesday);
			this.groupDays.Controls.Add(this.radioMonday);
			this.groupDays.Controls.Add(this.radioSunday);
			this.groupDays.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupDays.Font = null;
			this.groupDays.Name = "groupDays";
			this.groupDays.TabStop = false;
			// 
			// radioSaturday
			// 
			this.radioSaturday.AccessibleDescription = null;
			this.radioSaturday.AccessibleName = null;
			resources.ApplyResources(this.radioSaturday, "radioSaturday");
			this.radioSaturday.BackgroundImage = null;
			this.radioSaturday.Font = null;
			this.radioSaturday.Name = "radioSaturday";
			this.radioSaturday.CheckedChanged += new System.EventHandler(this.radioSaturday_CheckedChanged);
			// 
			// radioFriday
			// 
			this.radioFriday.AccessibleDescription = null;
			this.radioFriday.AccessibleName = null;
			resources.ApplyResources(this.radioFriday, "radioFriday");
			this.radioFriday.BackgroundImage = null;
			this.radioFriday.Font = null;
			this.radioFriday.Name = "radioFriday";
			this.radioFriday.CheckedChanged += new System.EventHandler(this.radioFriday_CheckedChanged);
			// 
			// radioThursday
			// 
			this.radioThursday.AccessibleDescription = null;
			this.radioThursday.AccessibleName = null;
			resources.ApplyResources(this.radioThursday, "radioThursday");
			this.radioThursday.BackgroundImage = null;
			this.radioThursday.Font = null;
			this.radioThursday.Name = "radioThursday";
			this.radioThursday.CheckedChanged += new System.EventHandler(this.radioThursday_CheckedChanged);
			// 
			// radioWednesday
			// 
			this.radioWednesday.AccessibleDescription = null;
			this.radioWednesday.AccessibleName = null;
			resources.ApplyResources(this.radioWednesday, "radioWednesday");
			this.radioWednesday.BackgroundImage = null;
			this.radioWednesday.Font = null;
			this.radioWednesday.Name = "radioWednesday";
			this.radioWednesday.CheckedChanged += new System.EventHandler(this.radioWednesday_CheckedChanged);
			// 
			// radioTuesday
			// 
			this.radioTuesday.AccessibleDescription = null;
			this.radioTuesday.AccessibleName = null;
			resources.ApplyResources(this.radioTuesday, "radioTuesday");
			this.radioTuesday.BackgroundImage = null;
			this.radioTuesday.Font = null;
			this.radioTuesday.Name = "radioTuesday";
			this.radioTuesday.CheckedChanged += new System.EventHandler(this.radioTuesday_CheckedChanged);
			// 
			// radioMonday
			// 
			this.radioMonday.AccessibleDescription = null;
			this.radioMonday.AccessibleName = null;
			resources.ApplyResources(this.radioMonday, "radioMonday");
			this.radioMonday.BackgroundImage = null;
			this.radioMonday.Font = null;
			this.radioMonday.Name = "radioMonday";
			this.radioMonday.CheckedChanged += new System.EventHandler(this.radioMonday_CheckedChanged);
			// 
			// radioSunday
			// 
			this.radioSunday.AccessibleDescription = null;
			this.radioSunday.AccessibleName = null;
			resources.ApplyResources(this.radioSunday, "radioSunday");
			this.radioSunday.BackgroundImage = null;
			this.radioSunday.Font = null;
			this.radioSunday.Name = "radioSunday";
			this.radioSunday.CheckedChanged += new System.EventHandler(this.radioSunday_CheckedChanged);
			// 
			// chkAutoUpdate
			// 
			this.chkAutoUpdate.AccessibleDescription = null;
			this.chkAutoUpdate.AccessibleName = null;
			resources.ApplyResources(this.chkAutoUpdate, "chkAutoUpdate");
			this.chkAutoUpdate.BackgroundImage = null;
			this.chkAutoUpdate.Font = null;
			this.chkAutoUpdate.Name = "chkAutoUpdate";
			this.chkAutoUpdate.CheckedChanged += new System.EventHandler(this.chkAutoUpdate_CheckedChanged);
			// 
			// chkResume
			// 
			this.chkResume.AccessibleDescription = null;
			this.chkResume.AccessibleName = null;
			resources.ApplyResources(this.chkResume, "chkResume");
			this.chkResume.BackgroundImage = null;
			this.chkResume.Font = null;
			this.chkResume.Name = "chkResume";
			// 
			// txtResumeSite
			// 
			this.txtResumeSite.AccessibleDescription = null;
			this.txtResumeSite.AccessibleName = null;
			resources.ApplyResources(this.txtResumeSite, "txtResumeSite");
			this.txtResumeSite.BackgroundImage = null;
			this.txtResumeSite.Font = null;
			this.txtResumeSite.Name = "txtResumeSite";
			this.txtResumeSite.ReadOnly = true;
			// 
			// dalleRexHeader1
			// 
			((System.Windows.Forms.Control)this.dalleRexHeader1).AccessibleDescription = null;
			((System.Windows.Forms.Control)this.dalleRexHeader1).AccessibleName = null;
			resources.ApplyResources(this.dalleRexHeader1, "dalleRexHeader1");
			((System.Windows.Forms.Control)this.dalleRexHeader1).BackgroundImage = null;
			((System.Windows.Forms.Control)this.dalleRexHeader1).Font = null;
			this.dalleRexHeader1.LabelText = "";
			((System.Windows.Forms.Control)this.dalleRexHeader1).Name = "dalleRexHeader1";
			this.dalleRexHeader1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlOptions
			// 
			this.pnlOptions.AccessibleDescription = null;
			this.pnlOptions.AccessibleName = null;
			resources.ApplyResources(this.pnlOptions, "pnlOptions");
			this.pnlOptions.BackgroundImage = null;
			this.pnlOptions.Controls.Add(this.chkResume);
			this.pnlOptions.Controls.Add(this.txtResumeSite);
			this.pnlOptions.Controls.Add(this.btnCancel);
			this.pnlOptions.Controls.Add(this.chkEnabled);
			this.pnlOptions.Controls.Add(this.btnOk);
			this.pnlOptions.Controls.Add(this.chkAutoUpdate);
			this.pnlOptions.Controls.Add(this.grpWhenToDial);
			this.pnlOptions.Font = null;
			this.pnlOptions.Name = "pnlOptions";
			// 
			// AutoDialForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.pnlOptions);
			this.Controls.Add(this.dalleRexHeader1);
			this.Controls.Add(this.m_objAutoSitesTree);
			this.Font = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoDialForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AutoDialForm_Closing);
			this.grpWhenToDial.ResumeLayout(false);
			this.groupDays.ResumeLayout(false);
			this.pnlOptions.ResumeLayout(false);
			this.pnlOptions.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region IPlugInForm Implementation
		void IPlugInForm.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
		{
		}

		IPlugBI IPlugInForm.SourcePlugIn
		{
			get
			{
				return m_objSourcePlugIn;
			}
		}
		/// <summary>
		/// False keeps the form open after the host creates it.
		/// </summary>
		bool IPlugInForm.CloseAfterCreate
		{
			get { return false; }
		}
		/// <summary>
		/// The form supplies no status-bar panels, toolbars or property pages to the host.
		/// </summary>
		PWStatusBarPanel[] IPlugInForm.StatusBarPanels
		{
			get { return null; }
		}
		PWToolBar[] IPlugInForm.ToolBars
		{
			get { return null; }
		}
		PWTabPage[] IPlugInForm.PropertyPages
		{
			get { return null; }
		}
		#endregion

		#region Event Handlers
		private void m_objAutoSitesTree_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// The node's Tag, the PWObject set on drop, is carried under a format name given as a
			// full type-name string.
			DataObject oData = new DataObject( "DalleRex.CommonData.PWObject", ((TreeNode)(e.Item)).Tag);

			DoDragDrop(oData,DragDropEffects.Copy|DragDropEffects.Move);
		}

		private void m_objAutoSitesTree_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only objects from this logger family are accepted, and only as a copy.
			if(e.Data.GetDataPresent(typeof(PWObject)) && ((PWObject)(e.Data.GetData(typeof(PWObject)))).LoggerFamily == PrimeLogConfig.LOGGER_FAMILY)
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void m_objAutoSitesTree_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Bubble the Event up to the ancestor...
			if (OnPublicDragDrop != null) 
			{
				OnPublicDragDrop(sender, e);
			}
		}

		private void AutoDial_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(PWObject)))
			{
				PWObject pwObjData = (PWObject)e.Data.GetData(typeof(PWObject));
				if (pwObjData.LoggerFamily != PrimeLogConfig.LOGGER_FAMILY)
				{
					return;
				}

				// Links, schedulers, jobs, databases, transfers and users are refused with an
				// error box; only site objects are actually added below.
				switch(pwObjData.DataObjectType)
				{
					case ObjectType.LinkObject:
					case ObjectType.SchedulerObject:
					case ObjectType.PIJobObject:
					case ObjectType.DatabaseObject:
					case ObjectType.TransferObject:
					case ObjectType.UserObject:
						MessageBox.Show(resourceManager.GetString("srUnableToAdd"), resourceManager.GetString("srErrorExportingData"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					case ObjectType.SiteObject:
					case ObjectType.ControllerObject:

						if (pwObjData.DataObjectType == ObjectType.SiteObject)
						{
							LoggerConfig objLogConfig = null;
						
							// A site needs config data and a non-empty phone number before it can
							// be dialled; without a number a warning is shown and nothing is
							// added.
							if ((objLogConfig = m_objAutoDial.Database.GetConfigData(pwObjData, false)) != null)
							{
								if (objLogConfig.PhoneNumber == "")
								{
									MessageBox.Show(this, resourceManager.GetString("srSiteHasNoPhoneNumber"), resourceManager.GetString("srAutoDial"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return;
								}

								bool blnExisting = false;
								TreeNode objNewNode = new TreeNode(pwObjData.Name, 1, 1);
								objNewNode.Tag = pwObjData;

								// Relies on the root's child count matching Objects.Count; node
								// texts are compared so the same site name is never added twice.
								for (int i = 0; i < m_objAutoDial.Objects.Count; i++)
								{
									if (objNewNode.Text == m_objRootNode.Nodes[i].Text)
									{
										blnExisting = true;
										break;
									}
								}

								if (!blnExisting)
								{
									m_objRootNode.Nodes.Add(objNewNode);
									// The tree node and the plug-in's list entry are added
									// together to keep that count in step.
									m_objAutoDial.Objects.Add(new AutoDialObject(pwObjData.Name, pwObjData.DataObjectType));
									m_objAutoSitesTree.ExpandAll();
							
									// Re-enables the checkboxes that PopulateControl or removal
									// disabled while the list was empty.
									if (m_blnModemComms && !chkEnabled.Enabled)
									{
										chkEnabled.Enabled = true;
										chkAutoUpdate.Enabled = true;
									}
								}
							}
						}

						break;
					default:
						break;
				}
			}
		}

		private void m_objAutoSitesTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// If a node was clicked...
			if ((m_objAutoSitesTree.GetNodeAt(e.X, e.Y) != null))
			{
				m_trnClickedNode = m_objAutoSitesTree.GetNodeAt(e.X, e.Y); // Remember the clicked node
			}
			else
			{
				// A press on empty space selects the root, so the Remove item and the schedule
				// group behave as if the root were clicked.
				m_trnClickedNode = m_objAutoSitesTree.Nodes[0]; // Otherwise, use the root node
			}

			// With resume on, clicking a site makes it the resume site; the text box is read-only,
			// so this is the only way it changes here.
			if (m_objRootNode != m_trnClickedNode && chkResume.Checked)
			{
				txtResumeSite.Text = m_trnClickedNode.Text;
			}
		}

		private void m_objAutoSitesTree_Click(object sender, EventArgs e)
		{
			// The schedule can only be edited while the root node is selected, detected by its
			// localised caption.
			if (m_trnClickedNode.Text == resourceManager.GetString("srAutoDialSites"))
			{
				grpWhenToDial.Enabled = true;
			}
			else
			{
				grpWhenToDial.Enabled = false;
			}
		}

		private void contextMenu_Popup(object sender, EventArgs e)
		{
			// The menu is rebuilt on every popup; the root gets no Remove item.
			MenuItem miRemove = new MenuItem(resourceManager.GetString("srRemove"), new EventHandler(this.mniRemoveNode));
			contextMenu.MenuItems.Clear();
			if (m_trnClickedNode != null && m_trnClickedNode.Text != resourceManager.GetString("srAutoDialSites"))
			{
				contextMenu.MenuItems.Add(miRemove);
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// In daily mode the start date is moved to today when its time is still ahead, e.g.
			// start two days ahead at 18:00 with now 10:00 becomes today 18:00.
			if (m_objAutoDial.Interval == m_objAutoDial.OneDay)
			{
				if (m_objAutoDial.StartTime.TimeOfDay > DateTime.Now.TimeOfDay)
				{
					if (m_objAutoDial.StartTime.Date > DateTime.Now.Date)
					{
						// Subtract date from current date
						m_objAutoDial.StartTime = m_objAutoDial.StartTime.AddMonths(-(m_objAutoDial.StartTime.Month - DateTime.Now.Month));
						m_objAutoDial.StartTime = m_objAutoDial.StartTime.AddYears(-(m_objAutoDial.StartTime.Year - DateTime.Now.Year));
						m_objAutoDial.StartTime = m_objAutoDial.StartTime.AddDays(-(m_objAutoDial.StartTime.Day - DateTime.Now.Day));
					}
				}

				// A start already past moves to the next day, e.g. today 08:00 at 10:00 becomes
				// tomorrow 08:00; with no sites the date is left alone.
				if ((m_objAutoDial.StartTime < DateTime.Now) && (m_objRootNode.Nodes.Count != 0))
				{
					m_objAutoDial.StartTime = m_objAutoDial.StartTime.AddDays(1);
				}
			}

			// An empty site list is always saved as disabled.
			if (m_objRootNode.Nodes.Count == 0)
			{
				chkEnabled.Checked = false;
			}

			m_objAutoDial.ResumeAutoDial = chkResume.Checked;
			m_objAutoDial.ResumeSite = txtResumeSite.Text;

			m_objAutoDial.SaveSettings(chkEnabled.Checked);
			// Activation uses the AutoDialEnabled value read after SaveSettings, not the checkbox
			// directly.
			m_objAutoDial.ActivateAutoDial(m_objAutoDial.AutoDialEnabled);

			// A dial already running is stopped only when the operator has unticked enabled.
			if (PWAutoDial.AutoDialInProgress && !chkEnabled.Checked)
			{
				m_objAutoDial.StopAutoDial();
			}

			// Close raises Closing, which reloads the settings just saved and restarts the timer
			// if enabled.
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Handlers write Interval, StartTime, UpdateClock and the site list straight into
			// m_objAutoDial as the operator edits, so the schedule last saved is read back.
			m_objAutoDial.LoadSettings();
			// Close then raises Closing, which runs this reload and restart once more.
			RestartAutoDial();
			this.Close();
		}

		private void radioWeekly_CheckedChanged(object sender, EventArgs e)
		{
			// The weekday choices only apply to the weekly interval.
			groupDays.Enabled = (radioWeekly.Checked == true);

			if (radioWeekly.Checked)
			{
				radioDaily.Checked = false;
			}
		}

		private void radioWeekly_Click(object sender, EventArgs e)
		{
			m_objAutoDial.Interval = m_objSevenDays;

			// Ticks the radio for StartTime's weekday; that radio's CheckedChanged then passes the
			// day to UpdateDateTime.
			switch (m_objAutoDial.StartTime.DayOfWeek)
			{
				case DayOfWeek.Sunday:
         
					radioSunday.Checked = true;
					break;

				case DayOfWeek.Monday:

					radioMonday.Checked = true;
					break;

				case DayOfWeek.Tuesday:

					radioTuesday.Checked = true;
					break;

				case DayOfWeek.Wednesday:

					radioWednesday.Checked = true;
					break;

				case DayOfWeek.Thursday:

					radioThursday.Checked = true;
					break;

				case DayOfWeek.Friday:

					radioFriday.Checked = true;
					break;

				case DayOfWeek.Saturday:
					radioSaturday.Checked = true;
					break;

				default:
					break;
			}
		}

		private void radioDaily_CheckedChanged(object sender, EventArgs e)
		{
			// Moves StartTime to today's date and keeps its time of day, e.g. next Friday 07:30
			// becomes today 07:30.
			if (radioDaily.Checked)
			{
				m_objAutoDial.StartTime = m_objAutoDial.StartTime.AddMonths(-(m_objAutoDial.StartTime.Month - DateTime.Now.Month));
				m_objAutoDial.StartTime = m_objAutoDial.StartTime.AddYears(-(m_objAutoDial.StartTime.Year - DateTime.Now.Year));
				m_objAutoDial.StartTime = m_objAutoDial.StartTime.AddDays(-(m_objAutoDial.StartTime.Day - DateTime.Now.Day));
			}

			groupDays.Enabled = !(radioDaily.Checked);

			if (radioDaily.Checked)
			{
				radioWeekly.Checked = false;
			}
		}

		private void radioDaily_Click(object sender, EventArgs e)
		{
			// Interval is set on click rather than in CheckedChanged, so it is only changed by the
			// operator, not by PopulateControl.
			m_objAutoDial.Interval = m_objOneDay;
		}

		private void radioSunday_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking the previous day also raises this event, so only the newly checked day is
			// passed on.
			if (radioSunday.Checked)
			{
				m_objAutoDial.UpdateDateTime(DayOfWeek.Sunday);
			}
		}

		private void radioMonday_CheckedChanged(object sender, EventArgs e)
		{
			if (radioMonday.Checked)
			{
				m_objAutoDial.UpdateDateTime(DayOfWeek.Monday);
			}
		}

		private void radioTuesday_CheckedChanged(object sender, EventArgs e)
		{
			if (radioTuesday.Checked)
			{
				m_objAutoDial.UpdateDateTime(DayOfWeek.Tuesday);
			}
		}

		private void radioWednesday_CheckedChanged(object sender, EventArgs e)
		{
			if (radioWednesday.Checked)
			{
				m_objAutoDial.UpdateDateTime(DayOfWeek.Wednesday);
			}
		}

		private void radioThursday_CheckedChanged(object sender, EventArgs e)
		{
			if (radioThursday.Checked)
			{
				m_objAutoDial.UpdateDateTime(DayOfWeek.Thursday);
			}
		}

		private void radioFriday_CheckedChanged(object sender, EventArgs e)
		{
			if (radioFriday.Checked)
			{
				m_objAutoDial.UpdateDateTime(DayOfWeek.Friday);
			}
		}

		private void radioSaturday_CheckedChanged(object sender, EventArgs e)
		{
			if (radioSaturday.Checked)
			{
				m_objAutoDial.UpdateDateTime(DayOfWeek.Saturday);
			}
		}

		private void chkAutoUpdate_CheckedChanged(object sender, EventArgs e)
		{
			// Copied into the plug-in at once; Cancel or closing undoes it through LoadSettings.
			m_objAutoDial.UpdateClock = chkAutoUpdate.Checked;
		}
		#endregion

		#region Public Methods
		#endregion

		#region Private Methods
		private void keyFPValidate(object sender, KeyPressEventArgs e)
		{
			e.Handled = PWKeyPress.Validate((TextBox)sender, e.KeyChar);
		}

		private void mniRemoveNode(object a_objSender, EventArgs a_EventArgs)
		{
			// The index is counted by hand so RemoveAt hits the entry whose ToString matches the
			// clicked node's text.
			int i = -1;

			foreach (AutoDialObject objAutoDialObject in m_objAutoDial.Objects)
			{
				i++;
				if (objAutoDialObject.ToString() == m_trnClickedNode.Text)
				{
					// The loop breaks right after removal, so the enumerator is not advanced over
					// the changed list.
					m_objAutoDial.Objects.RemoveAt(i);
					m_trnClickedNode.Remove();

					// Once the last site is gone the time picker resets to now and the enable and
					// clock options are disabled.
					if (m_objRootNode.Nodes.Count == 0)
					{
						dtpSel.Value = DateTime.Now;
						chkEnabled.Enabled = false;
						chkAutoUpdate.Enabled = false;
					}

					break;
				}
			}
		}

		private void dtpSel_ValueChanged(object sender, EventArgs e)
		{
			// Keeps StartTime's date and takes only the picker's time, e.g. a date with 06:00 and
			// a picker time of 21:15 gives that date at 21:15.
			m_objAutoDial.StartTime = m_objAutoDial.StartTime.Date + dtpSel.Value.TimeOfDay;
		}

		private void AutoDialForm_Closing(object sender, CancelEventArgs e)
		{
			// Edits not saved by OK are dropped however the window closes.
			m_objAutoDial.LoadSettings();
			// RestartAutoDial runs after the reload, so it acts on the saved enabled flag.
			RestartAutoDial();
		}

		private void PopulateControl()
		{
			// These nodes carry no Tag; only dropped nodes have their PWObject attached.
			foreach (AutoDialObject objAutoDialObject in m_objAutoDial.Objects)
			{
				m_objRootNode.Nodes.Add(new TreeNode(objAutoDialObject.Name, 1, 1));
			}

			if (m_objAutoDial.Objects.Count > 0)
			{
				chkAutoUpdate.Checked = (m_objAutoDial.UpdateClock == true);
				// Setting the picker raises dtpSel_ValueChanged, which writes the same time back
				// into StartTime.
				dtpSel.Value = m_objAutoDial.StartTime;
				m_objRootNode.ExpandAll();

				if (m_objAutoDial.Interval == m_objAutoDial.OneDay)
				{
					radioWeekly.Checked = false;
					radioDaily.Checked = true;
				}
				else
				{
					radioDaily.Checked = false;
					// Checking the weekday radio below raises its CheckedChanged, which passes the
					// day to UpdateDateTime.
					radioWeekly.Checked = true;

					switch (m_objAutoDial.StartTime.DayOfWeek)
					{
						case DayOfWeek.Monday:
							radioMonday.Checked = true;
							break;

						case DayOfWeek.Tuesday:
							radioTuesday.Checked = true;
							break;

						case DayOfWeek.Wednesday:
							radioWednesday.Checked = true;
							break;

						case DayOfWeek.Thursday:
							radioThursday.Checked = true;
							break;

						case DayOfWeek.Friday:
							radioFriday.Checked = true;
							break;

						case DayOfWeek.Saturday:
							radioSaturday.Checked = true;
							break;

						case DayOfWeek.Sunday:
							radioSunday.Checked = true;
							break;

						default:
							break;
					}
				}
			}
			else
			{
				// With no sites there is nothing to dial, so the enable and clock options are
				// disabled until a site is dropped.
				chkEnabled.Enabled = false;
				chkAutoUpdate.Enabled = false;
			}
		}

		private void RestartAutoDial()
		{
			// Only an enabled schedule restarts; otherwise the timer stopped by the constructor
			// stays stopped.
			if (m_objAutoDial.AutoDialEnabled)
			{
				m_objAutoDial.ActivateAutoDial(true);
				m_objAutoDial.NotificationStatusText = resourceManager.GetString("srAutoDialActivated");
			}
		}
		#endregion
	}
}
