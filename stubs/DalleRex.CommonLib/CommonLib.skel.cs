// SKELETON: stand-in declarations for DalleRex.CommonLib (to be filled in)
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.CommonLib
{
    public partial class DalleRexHeader : UserControl
    {
            public string LabelText { get; set; }
            public ContentAlignment TextAlign { get; set; }
    }

    public partial class PWKeyPress
    {
            public static bool Validate(TextBox a_objTextBox, char a_chrKey) { throw new NotImplementedException(); }
            public static bool ValidatePhoneNumber(char a_chrKey) { throw new NotImplementedException(); }
            public static bool CopyPasteTextBox(object sender, KeyEventArgs e) { throw new NotImplementedException(); }
    }

    public partial class SystemSettings
    {
            public static SystemSettings Instance { get; set; }
            public AppType Application { get; set; }
        public enum AppType
        {
            Client,
            BinocularsServer,
        }
    }

    public partial class ModelessMessageBox
    {
            public static void Show(string a_strText) { throw new NotImplementedException(); }
    }

    public partial class ListMsgBox : Form
    {
            public ListMsgBox(string[] a_strLines, string a_strCaption) { }
    }

    public partial class ActivityFile
    {
            public static ActivityFile Instance { get; set; }
            public string FileName { get; set; }
            public void SaveLog(string a_strSiteName, string a_strPhoneNumber, string a_strMessage) { throw new NotImplementedException(); }
            public void SaveLog(string a_strSiteName, string a_strPhoneNumber, string a_strMessage, enActivityMessage a_enMessage) { throw new NotImplementedException(); }
            public void SaveLog(string a_str1, string a_str2, enActivityMessage a_enMessage) { throw new NotImplementedException(); }
    }

    public enum enActivityMessage
    {
        AutoDialStateBegin,
        AutoDialStateEnd,
        Success,
        Failed,
        Abort,
    }

    public partial class LanguageConversion
    {
            public LanguageConversion() { }
            public DateTimeFormatInfo DateTimeFormat { get; set; }
            public NumberFormatInfo NumberFormat { get; set; }
    }

    public partial class FormUtilities
    {
            public FormUtilities() { }
            public void setComboItems(int a_intCount, string[] a_strItems, ComboBox a_objCombo) { throw new NotImplementedException(); }
            public void SetListItems(int a_intCount, string[] a_strItems, ListBox a_objList) { throw new NotImplementedException(); }
    }

}
