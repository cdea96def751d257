// Stand-in for DalleRex.PlugIn's user-interface contributions: the menu items, site context-menu items and
// property pages that a plug-in hands to the host, and the event arguments the host passes back.
using System;
using System.Windows.Forms;
using DalleRex.CommonData;

namespace DalleRex.PlugIn
{
    /// <summary>A main-menu item of a plug-in; the host puts it under the top menu named ParentMenuName.</summary>
    public class PWMenuItem : MenuItem
    {
        public PWMenuItem(string a_strText, string a_strParentMenu, IPlugBI a_objOwner) : base(a_strText)
        {
            ParentMenuName = a_strParentMenu;
            OwnerPlugIn = a_objOwner;
        }

        public string ParentMenuName { get; private set; }
        public IPlugBI OwnerPlugIn { get; private set; }
    }

    public delegate void PWContextMenuClickedEventHandler(object sender, PWContextMenuClickedEventArgs e);

    /// <summary>Passed to a context-menu handler: the site (or other object) the menu was opened on.</summary>
    public class PWContextMenuClickedEventArgs : EventArgs
    {
        public PWContextMenuClickedEventArgs(PWObject a_objPWObject)
        {
            PWObject = a_objPWObject;
        }

        public PWObject PWObject { get; private set; }
    }

    /// <summary>An entry a plug-in adds to the context menu of the host's site tree.</summary>
    public class PWContextMenuItem
    {
        public PWContextMenuItem(string a_strText, ObjectType a_enObjectType, IPlugBI a_objOwner, PWContextMenuClickedEventHandler a_objHandler)
        {
            Text = a_strText;
            ObjectType = a_enObjectType;
            OwnerPlugIn = a_objOwner;
            ClickHandler = a_objHandler;
        }

        public string Text { get; private set; }
        public ObjectType ObjectType { get; private set; }
        public IPlugBI OwnerPlugIn { get; private set; }
        public PWContextMenuClickedEventHandler ClickHandler { get; private set; }
    }

    /// <summary>A page of the host's Properties dialog: its caption (Text) and the control shown on it.</summary>
    public class PWTabPage
    {
        public PWTabPage(string a_strText, IPlugBI a_objOwner, Control a_objPropertyPageControl)
        {
            Text = a_strText;
            OwnerPlugIn = a_objOwner;
            PropertyPageControl = a_objPropertyPageControl;
        }

        public string Text { get; private set; }
        public IPlugBI OwnerPlugIn { get; private set; }
        public Control PropertyPageControl { get; private set; }
    }

    /// <summary>Passed to ApplyProperties when the Properties dialog is confirmed: the page to apply.</summary>
    public class PlugInPropertiesEventArgs : EventArgs
    {
        public PlugInPropertiesEventArgs(PWTabPage a_objTabPage)
        {
            PWTabPageControl = a_objTabPage;
        }

        public PWTabPage PWTabPageControl { get; private set; }
    }

    /// <summary>A status-bar panel a plug-in may offer (none does; the host shows none).</summary>
    public class PWStatusBarPanel
    {
    }

    /// <summary>A tool bar a plug-in may offer (none does; the host shows none).</summary>
    public class PWToolBar
    {
    }
}
