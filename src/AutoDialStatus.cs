using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalleRex.PrimeLogUI
{
	/// <summary>
	/// Summary description for AutoDialStatus.
	/// </summary>
	public class AutoDialStatus : System.ComponentModel.Component
	{
		#region Members
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenu AutoDialContext;
		private System.Windows.Forms.NotifyIcon m_objStatusIcon;
		#endregion

		#region Properties
		/// <summary>
		/// Replacing the icon through this setter leaves the designer-created icon in components,
		/// where it is still disposed with them.
		/// </summary>
		public System.Windows.Forms.NotifyIcon StatusIcon
		{
			get
			{
				return m_objStatusIcon;
			}
			set
			{
				m_objStatusIcon = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Designer-style constructor: registering with the container lets the owner dispose this
		/// component, and with it the tray icon, when the container is disposed.
		/// </summary>
		public AutoDialStatus(System.ComponentModel.IContainer container)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Standalone constructor. Nothing else holds this component, so the caller must dispose it
		/// or the tray icon can stay visible.
		/// </summary>
		public AutoDialStatus()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The icon was created inside components, so disposing components also removes the
			// tray icon.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Private Methods
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AutoDialStatus));
			this.m_objStatusIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.AutoDialContext = new System.Windows.Forms.ContextMenu();
			// 
			// m_objStatusIcon
			// 
			this.m_objStatusIcon.ContextMenu = this.AutoDialContext;
            this.m_objStatusIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("m_objStatusIcon.Icon")));
			this.m_objStatusIcon.Text = "Auto Dial";
			this.m_objStatusIcon.Visible = true;

		}
		#endregion
		#endregion
	}
}
