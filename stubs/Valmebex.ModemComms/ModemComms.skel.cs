// SKELETON: stand-in declarations for Valmebex.ModemComms (to be filled in)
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
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace Valmebex.ModemComms
{
    public partial class ModemPortSettings
    {
            public ModemPortSettings() { }
            public string DeviceName { get; set; }
            public Line CurrentLine { get; set; }
            public byte Port { get; set; }
    }

    public partial class ModemPort
    {
            public ModemPort() { }
            public static int NumberOfDevices() { throw new NotImplementedException(); }
            public static Lines Lines { get; set; }
            public static ModemCall TheCall { get; set; }
    }

    public partial class ModemCall
    {
            public CallStates CallStates { get; set; }
    }

    public enum CallStates
    {
        Off,
        Dialling,
        Connected,
    }

    public partial class Lines : IEnumerable
    {
            public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
    }

    public partial class Line
    {
            public bool LineValid { get; set; }
            public string LineName { get; set; }
    }

    public partial class ModemSetupControl : UserControl
    {
            public ModemSetupControl(bool a_blnAlarmReceive, enCommsSettings a_enCommsSettings, ModemPortSettings a_objModemPortSettings, SerialPortSettings a_objSerialPortSettings) { }
            public SerialPortSettings GetNewSerialSettings() { throw new NotImplementedException(); }
            public ModemPortSettings GetNewModemSettings() { throw new NotImplementedException(); }
            public bool GetModemSettings() { throw new NotImplementedException(); }
            public bool AlarmReceive { get; set; }
    }

    public partial class ModemStatusEventArgs : EventArgs
    {
            public string SiteName { get; set; }
            public string PhoneNumber { get; set; }
            public ModemStatusEventArgs(string a_strSiteName, string a_strPhoneNumber) { }
    }

}
