// Stand-in for the host program's site tree: the database's sites grouped by logger family, beside the
// MDI area. Its context menu holds the plug-ins' items for the site plus Rename and Delete; dragging a
// site drags its PWObject (format "DalleRex.CommonData.PWObject").
using System;
using System.Collections;
using System.Windows.Forms;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;

namespace PrimeLogHost
{
    internal class SiteTree : TreeView
    {
        private readonly HostForm m_objHost;
        private readonly DataBase m_objDataBase;
        private readonly ContextMenu m_objMenu = new ContextMenu();

        public SiteTree(HostForm a_objHost, DataBase a_objDataBase)
        {
            m_objHost = a_objHost;
            m_objDataBase = a_objDataBase;
            HideSelection = false;
            ItemDrag += SiteTree_ItemDrag;
            MouseUp += SiteTree_MouseUp;
            AfterLabelEdit += SiteTree_AfterLabelEdit;
        }

        private PWObject SelectedSite
        {
            get { return SelectedNode == null ? null : SelectedNode.Tag as PWObject; }
        }

        /// <summary>Shows the sites (PWObjects) under one node per logger family, keeping the selected site.</summary>
        public void Fill(ArrayList a_objSites)
        {
            string strSelected = SelectedSite == null ? null : SelectedSite.Name;
            BeginUpdate();
            Nodes.Clear();
            foreach (PWObject objSite in a_objSites)
            {
                TreeNode objFamily = Nodes[objSite.LoggerFamily] ?? Nodes.Add(objSite.LoggerFamily, objSite.LoggerFamily);
                TreeNode objNode = objFamily.Nodes.Add(objSite.Name, objSite.Name);
                objNode.Tag = objSite;
                if (objSite.Name == strSelected)
                    SelectedNode = objNode;
            }
            ExpandAll();
            EndUpdate();
        }

        private void SiteTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            PWObject objSite = ((TreeNode)e.Item).Tag as PWObject;
            if (objSite != null)
                DoDragDrop(new DataObject("DalleRex.CommonData.PWObject", objSite), DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>A right click on a site selects it and opens its context menu.</summary>
        private void SiteTree_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            TreeNode objNode = GetNodeAt(e.X, e.Y);
            if (objNode == null || !(objNode.Tag is PWObject))
                return;
            SelectedNode = objNode;
            BuildMenu((PWObject)objNode.Tag);
            m_objMenu.Show(this, e.Location);
        }

        /// <summary>The context menu of a site: each plug-in's items for the site's family, then Rename and Delete.</summary>
        private void BuildMenu(PWObject a_objSite)
        {
            m_objMenu.MenuItems.Clear();
            foreach (IPlugBI objPlugIn in m_objHost.PlugIns)
            {
                PWContextMenuItem[] objItems = null;
                try
                {
                    objItems = objPlugIn.ContextMenuItems(a_objSite.LoggerFamily, a_objSite);
                }
                catch (Exception ex)
                {
                    m_objHost.ReportError(objPlugIn.Name + " context menu", ex);
                }
                if (objItems == null)
                    continue;
                foreach (PWContextMenuItem objItem in objItems)
                {
                    PWContextMenuItem objThis = objItem;
                    m_objMenu.MenuItems.Add(objItem.Text, (s, e) =>
                    {
                        try
                        {
                            objThis.ClickHandler(objThis, new PWContextMenuClickedEventArgs(a_objSite));
                        }
                        catch (Exception ex)
                        {
                            m_objHost.ReportError(objThis.Text, ex);
                        }
                    });
                }
            }
            if (m_objMenu.MenuItems.Count > 0)
                m_objMenu.MenuItems.Add("-");
            m_objMenu.MenuItems.Add("Rename", (s, e) => { LabelEdit = true; SelectedNode.BeginEdit(); });
            m_objMenu.MenuItems.Add("Delete", (s, e) => DeleteSite(a_objSite));
        }

        /// <summary>Renames the site in the database (which renames its files and raises the rename event).</summary>
        private void SiteTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            LabelEdit = false;
            e.CancelEdit = true;   // the tree is refilled from the database
            PWObject objSite = e.Node.Tag as PWObject;
            if (objSite == null || e.Label == null || e.Label == objSite.Name)
                return;
            if (!DatabaseManager.IsValidName(e.Label))
                MessageBox.Show(m_objHost, "\"" + e.Label + "\" is not a valid site name.", m_objHost.Text);
            else if (!m_objDataBase.RenameSite(objSite.Name, e.Label))
                MessageBox.Show(m_objHost, "A site named \"" + e.Label + "\" exists already.", m_objHost.Text);
        }

        private void DeleteSite(PWObject a_objSite)
        {
            if (MessageBox.Show(m_objHost, "Delete site \"" + a_objSite.Name + "\" and all its data?", m_objHost.Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                m_objDataBase.RemoveSite(a_objSite.Name);
        }
    }
}
