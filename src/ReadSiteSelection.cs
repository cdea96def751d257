using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Globalization;

using DalleRex.DataBaseLibrary;
using DalleRex.CommonData;
using DalleRex.PrimeLogUI.Config;
using DalleRex.CommonLib;

namespace DalleRex.PrimeLogUI
{
	public class ReadSiteSelection : Form, PlugIn.IPlugInForm
	{
		private static ResourceManager	resourceManager =
			new ResourceManager("PrimeLogUI.Language",Assembly.GetExecutingAssembly());

		private RadioButton		radioPhoneSite;
		private RadioButton		radioPhoneNumber;
		private TextBox			txtPhoneNumber;
		private Button			btnOk;
		private TreeView		trvSites;
		private System.ComponentModel.IContainer 
								components;
		private DataBase		m_objDataBase;
		private TreeNode		m_objRootNode;
		private ImageList		imlModemSelect;
		private DalleRexHeader
								pwHeader;
		private ToolTip			tipPhoneNumber;
		private TreeNode		m_trnClickedNode;
		private int				m_intX;
		private int				m_intY;

		// This flag indicates whether the control key was pressed or not.  If it was it will stop messages appearing in the text box.
		private bool			controlPressed;

		private PlugIn.IPlugBI	m_objSourcePlugIn;

		public ReadSiteSelection(PlugIn.IPlugBI a_objSourcePlugIn, DataBase a_objDataBase, 
			bool a_blnProgramForm)
		{
			// The UI culture is set before InitializeComponent so that ApplyResources and the
			// resourceManager lookups both use the user's regional language.
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;

			m_objSourcePlugIn = a_objSourcePlugIn;
			// Opened by the Program form's Read Config, OK only hands the choice back to it (see
			// btnOk_Click); no Readback form is created and the Program form stays open.
			if (a_blnProgramForm)
				CLPrimeLog.LastFormCreated = CLPrimeLog.FormID.Program;

			InitializeComponent();

			// set up the tree view.
			m_objRootNode		= new TreeNode(resourceManager.GetString("srModemSites"),0,0);
			m_objRootNode.ImageIndex = 0;
			
			trvSites.Nodes.Clear();

			trvSites.MouseMove += new MouseEventHandler(trvSites_MouseMove);
			trvSites.MouseHover += new EventHandler(trvSites_MouseHover);
			trvSites.Nodes.Add(m_objRootNode);

			// set up the db
			m_objDataBase = a_objDataBase;

			// These run after InitializeComponent, so they replace the designer delays (1500 ms
			// pop, 500 ms initial) with 5000 ms and 100 ms.
			tipPhoneNumber.ShowAlways  = true;
			tipPhoneNumber.InitialDelay = 100;
			tipPhoneNumber.AutoPopDelay = 5000;
			
			PopulateControl();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadSiteSelection));
			this.radioPhoneSite = new System.Windows.Forms.RadioButton();
			this.radioPhoneNumber = new System.Windows.Forms.RadioButton();
			this.trvSites = new System.Windows.Forms.TreeView();
			this.imlModemSelect = new System.Windows.Forms.ImageList(this.components);
			this.txtPhoneNumber = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.pwHeader = new DalleRex.CommonLib.DalleRexHeader();
			this.tipPhoneNumber = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// radioPhoneSite
			// 
			resources.ApplyResources(this.radioPhoneSite, "radioPhoneSite");
			this.radioPhoneSite.Name = "radioPhoneSite";
			this.radioPhoneSite.Click += new System.EventHandler(this.radioPhoneSite_CheckedChanged);
			// 
			// radioPhoneNumber
			// 
			resources.ApplyResources(this.radioPhoneNumber, "radioPhoneNumber");
			this.radioPhoneNumber.Name = "radioPhoneNumber";
			this.radioPhoneNumber.Click += new System.EventHandler(this.radioPhoneNumber_CheckedChanged);
			// 
			// trvSites
			// 
			resources.ApplyResources(this.trvSites, "trvSites");
			this.trvSites.HotTracking = true;
			this.trvSites.ImageList = this.imlModemSelect;
			this.trvSites.ItemHeight = 16;
			this.trvSites.Name = "trvSites";
			this.trvSites.Sorted = true;
			this.trvSites.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvSites_MouseDown);
			// 
			// imlModemSelect
			// 
			this.imlModemSelect.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlModemSelect.ImageStream")));
			this.imlModemSelect.TransparentColor = System.Drawing.Color.Transparent;
			this.imlModemSelect.Images.SetKeyName(0, "");
			this.imlModemSelect.Images.SetKeyName(1, "");
			// 
			// txtPhoneNumber
			// 
			resources.ApplyResources(this.txtPhoneNumber, "txtPhoneNumber");
			this.txtPhoneNumber.Name = "txtPhoneNumber";
			this.txtPhoneNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPhoneNumber_KeyDown);
			this.txtPhoneNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyFPValidate);
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// pwHeader
			// 
			resources.ApplyResources(this.pwHeader, "pwHeader");
			this.pwHeader.LabelText = "";
			this.pwHeader.Name = "pwHeader";
			this.pwHeader.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tipPhoneNumber
			// 
			this.tipPhoneNumber.AutoPopDelay = 1500;
			this.tipPhoneNumber.InitialDelay = 500;
			this.tipPhoneNumber.ReshowDelay = 500;
			// 
			// ReadSiteSelection
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pwHeader);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.txtPhoneNumber);
			this.Controls.Add(this.trvSites);
			this.Controls.Add(this.radioPhoneNumber);
			this.Controls.Add(this.radioPhoneSite);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReadSiteSelection";
			this.ShowInTaskbar = false;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ReadSiteSelection_Closing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region IPlugInForm Members

		void DalleRex.PlugIn.IPlugInForm.ApplyProperties(object sender, 
			DalleRex.PlugIn.PlugInPropertiesEventArgs e)
		{
		}

		PlugIn.IPlugBI DalleRex.PlugIn.IPlugInForm.SourcePlugIn
		{
			get{return m_objSourcePlugIn;}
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
		
		#region Textbox Key press
		/// <summary>
		/// Override delegate for key press validation.
		/// </summary>
		private void keyFPValidate(object sender, KeyPressEventArgs e)
		{			
			// A KeyDown that CopyPasteTextBox flags swallows exactly one following KeyPress, then
			// the flag resets.
			if (controlPressed)
			{
				e.Handled = true;
				controlPressed = false;
			}
			else
			{
				// Handled = true drops the character, so ValidatePhoneNumber returns true for
				// characters to reject.
				e.Handled = PWKeyPress.ValidatePhoneNumber(e.KeyChar);
			}
		}
		#endregion

		#region Form validation
		/// <summary>
		/// Sets the readback menu item enabled property when the form is closed.
		/// </summary>
		private void ReadSiteSelection_Closing(object sender, CancelEventArgs e)
		{
			// When the last form was Program, only the program menu item is re-enabled.
			if (CLPrimeLog.LastFormCreated == CLPrimeLog.FormID.Program)
			{
				CLPrimeLog.m_objProgram.Enabled = true;
			}
			else
			{
				CLPrimeLog.m_objReadback.Enabled		= true;
				CLPrimeLog.m_objProgram.Enabled		= true;
			}
		}
        #endregion

		#region Radio Buttons

		/// <summary>
		/// This is wired to Click. It keeps the two radios mutually exclusive and enables only the
		/// matching input.
		/// </summary>
		private void radioPhoneNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			radioPhoneSite.Checked = !radioPhoneNumber.Checked;		
			txtPhoneNumber.Enabled	=	radioPhoneNumber.Checked;
			trvSites.Enabled		=	!radioPhoneNumber.Checked;
		}

		private void radioPhoneSite_CheckedChanged(object sender, System.EventArgs e)
		{
			radioPhoneNumber.Checked = !radioPhoneSite.Checked;
			txtPhoneNumber.Enabled	=	!radioPhoneSite.Checked;
			trvSites.Enabled		=	radioPhoneSite.Checked;
		}
		#endregion

		#region Ok Button
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if (radioPhoneNumber.Checked)
			{
				if (txtPhoneNumber.Text != "")
				{
					// A readback form is created only when the last form was Readback; in every
					// other case the dialog just closes.
					if (CLPrimeLog.LastFormCreated == CLPrimeLog.FormID.Readback)
						CreateReadBackForm(txtPhoneNumber.Text, "");
					this.Close();
				}
				else
				{
					MessageBox.Show(resourceManager.GetString("srValidReadBackSite"));
				}
			}
			else if (radioPhoneSite.Checked)
			{
				if (m_trnClickedNode != null)
				{
					// The root node is recognised only by its localised "srModemSites" text, so a
					// site with that exact name would also be refused.
					if (m_trnClickedNode.Text != resourceManager.GetString("srModemSites"))
					{
						if (CLPrimeLog.LastFormCreated == CLPrimeLog.FormID.Readback)
							CreateReadBackForm(m_trnClickedNode.Tag as string, m_trnClickedNode.Text);
						this.Close();
					}
					else
					{
						MessageBox.Show(resourceManager.GetString("srValidReadBackSite"));
					}
				}
				else
				{
					MessageBox.Show(resourceManager.GetString("srValidNode"));
				}
			}
			else 
			{
				// This is reached only when neither radio is checked.
				MessageBox.Show(resourceManager.GetString("srValidReadBackSite"));
				this.Close();
			}
		} 
		#endregion

		#region Populate control
		private void trvSites_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The selection is the node under the last mouse press, not the keyboard selection. It
			// is null when the press lands on empty space.
			m_trnClickedNode = trvSites.GetNodeAt(e.X,e.Y);
		}

		/// <summary>
		/// Called when the control is first loaded so that any sites can be populated.
		/// </summary>
		private void PopulateControl()
		{
			foreach (PWObject a_objPWSites  in  m_objDataBase.Manager.LookUpFamilySites(PrimeLogConfig.LOGGER_FAMILY))
			{
				// Sites with an empty phone number are not listed.
				if (a_objPWSites.PhoneNumber != "")
				{
					TreeNode a_objNodeSite	= new TreeNode(a_objPWSites.Name);
					a_objNodeSite.Tag		= a_objPWSites.PhoneNumber;
					a_objNodeSite.ImageIndex = 1;
					m_objRootNode.Nodes.Add(a_objNodeSite);
				}
			}
			// With no listed sites, the site option is disabled and typed entry is forced.
			if (m_objRootNode.Nodes.Count > 0)
			{
				radioPhoneSite.Checked = trvSites.Enabled			=	true;
				m_objRootNode.ExpandAll();
			}
			else 
			{
				radioPhoneSite.Enabled = trvSites.Enabled			=	false;
				radioPhoneNumber.Checked			=	true;
			}
		}
		#endregion

		#region Readback
		/// <summary>
		/// This method is called when it is possible to create a Read Back form.
		/// </summary>
		private void CreateReadBackForm(string a_strPhoneNumber, string a_strSiteName)
		{
			// The new form is created first; frmReadback is only dereferenced after this call.
			m_objSourcePlugIn.Host.CreatePlugInForm(
				m_objSourcePlugIn, (int)CLPrimeLog.FormID.Readback, null, PlugIn.PlugInFormFlags.MDIChild);
            
			// The program form is passed to SetLogger while it is still open, and is closed only
			// afterwards.
			if ((m_objSourcePlugIn as CLPrimeLog).frmProgram != null)
			{
				(m_objSourcePlugIn as CLPrimeLog).frmReadback.SetLogger((m_objSourcePlugIn as CLPrimeLog).frmProgram);
				(m_objSourcePlugIn as CLPrimeLog).frmProgram.Close();
			}

			if ((m_objSourcePlugIn as CLPrimeLog).frmAutoCal != null)
			{
				(m_objSourcePlugIn as CLPrimeLog).frmAutoCal.Close();
			}
            
			(m_objSourcePlugIn as CLPrimeLog).frmReadback.PhoneNumber = a_strPhoneNumber;
			(m_objSourcePlugIn as CLPrimeLog).frmReadback.NameOfSite = a_strSiteName;

		}

		#endregion

		#region Result info returning
		/// <summary>
		/// Gets the details from the site selection form.
		/// </summary>
		/// <param name="a_strPhoneNumber">Out, a string populated with the phone number.</param>
		/// <param name="a_strSiteName">Out, a string populated with the name.</param>
		public void GetDetails(ref string a_strPhoneNumber, ref string a_strSiteName)
		{
			// The checked radio decides, as in btnOk_Click: the site radio gives the clicked node's
			// number and name, the number radio the typed text with the site name left untouched.
			// With no clicked node, both refs keep their incoming values. The root node gives a
			// null number.
			if (radioPhoneSite.Checked)
			{
				if (m_trnClickedNode != null)
				{
					a_strPhoneNumber	=	m_trnClickedNode.Tag as string;
					a_strSiteName		=	m_trnClickedNode.Text;
				}
			}
			else
			{
				a_strPhoneNumber		= txtPhoneNumber.Text;
			}
		}
		#endregion

		#region Tooltip stuff
		/// <summary>
		/// Called on mouse move to get the mouse co-ordinates for the next mouse hover.
		/// </summary>
		private void trvSites_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			tipPhoneNumber.ShowAlways  =	true;
			try
			{
				m_intY				  =		e.Y;
				m_intX				  =		e.X;
			}
			catch
			{}
		}

		/// <summary>
		/// Called on hover over the the tree view so that the tooltip can be shows if
		/// necessary.
		/// </summary>
		private void trvSites_MouseHover(object sender, System.EventArgs e)
		{
			tipPhoneNumber.ShowAlways  =	true;
			try
			{
				// GetNodeAt returns null over empty space; the resulting exception is swallowed
				// and the tooltip is left as it was.
				tipPhoneNumber.SetToolTip(trvSites,trvSites.GetNodeAt(m_intX,m_intY).Tag as string);

			}
			catch
			{}
		}
		#endregion

		/// <summary>
		/// Need to prevent any paste / copy / copy functionality.
		/// </summary>
		private void txtPhoneNumber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{			
			controlPressed = PWKeyPress.CopyPasteTextBox(sender, e);
		}
	}
}
