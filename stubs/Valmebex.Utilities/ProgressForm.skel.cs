// SKELETON: stand-in declarations for Valmebex.Utilities (to be filled in)
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeLogApplications;
using DalleRex.PrimeLogComms;
using DalleRex.PrimeLogControl;
using DalleRex.PrimeLogControl.Sensors;
using Valmebex.ModemComms;
using Valmebex.SerialComms;

namespace Valmebex.Utilities
{
    public partial class ProgressForm : Form
    {
            public ProgressForm() { }
            public event Cancel evtCancel;
            public bool SubTitleOnOff { get; set; }
            public string Title { get; set; }
            public string Message { get; set; }
            public int NoOfItems { get; set; }
            public int MaxItems { get; set; }
            public int Value { get; set; }
            public bool AllowCancel { get; set; }
            public void Increment() { throw new NotImplementedException(); }
            public void CloseEx() { throw new NotImplementedException(); }
            public void ShowDialogEx(IWin32Window a_objOwner) { throw new NotImplementedException(); }
            public void SetTextAndLength(string a_strText, bool a_blnFlag) { throw new NotImplementedException(); }
            public void UpdateNameOfFile(string a_strName) { throw new NotImplementedException(); }
            public void HideAnimation() { throw new NotImplementedException(); }
            public void ShowMarquee() { throw new NotImplementedException(); }
        public delegate void Cancel();
    }
}
