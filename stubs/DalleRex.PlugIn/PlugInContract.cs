// Stand-in for DalleRex.PlugIn's plug-in contract: the interfaces a plug-in (IPlugBI), its forms (IPlugInForm)
// and the host program (IHostBI) implement, and the flags for showing a plug-in form.
// The plug-ins implement these interfaces explicitly, so the member sets are exact.
using System.Windows.Forms;
using DalleRex.CommonData;

namespace DalleRex.PlugIn
{
    public interface IPlugBI
    {
        string PlugID { get; }
        string Name { get; }
        string Version { get; }
        IHostBI Host { get; set; }
        bool Support(string strAction);
        bool Exec(PlugCmd a_objPlugCommand);
        void Init();
        void Term();
        IPlugInForm CreateForm(int iPlugInFormID, object objData);
        PWStatusBarPanel[] StatusBarPanels { get; }
        PWToolBar[] ToolBars { get; }
        PWMenuItem[] MenuItems { get; }
        PWContextMenuItem[] ContextMenuItems(string a_strLoggerName, PWObject objPWObject);
        PWTabPage[] PropertyPages { get; }
        void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
    }

    public interface IPlugInForm
    {
        void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
        IPlugBI SourcePlugIn { get; }
        bool CloseAfterCreate { get; }
        PWStatusBarPanel[] StatusBarPanels { get; }
        PWToolBar[] ToolBars { get; }
        PWTabPage[] PropertyPages { get; }
    }

    public interface IHostBI
    {
        object GetPlugInForm(IPlugBI a_objPlugIn, int a_intFormID);
        void CreatePlugInForm(IPlugBI a_objPlugIn, int a_intFormID, object a_objData, PlugInFormFlags a_enFlags);
        void Execute(PlugCmd a_objPlugCmd);
        HostAppInfo GetAppInfo();
        void ErrorMessage(bool a_blnLog, string a_strMessage);
        Form MainForm { get; }
    }

    /// <summary>How the host shows a plug-in form: MDIChild inside its main window, None as a window of its own.</summary>
    public enum PlugInFormFlags
    {
        None,
        MDIChild,
    }
}
