// SKELETON: stand-in declarations for Valmebex.SerialComms (to be filled in)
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
using Valmebex.Utilities;

namespace Valmebex.SerialComms
{
    public partial class SerialPortSettings
    {
            public SerialPortSettings(byte a_bytPort, BaudRate a_enBaudRate, Parity a_enParity, int a_intDataBits, StopBits a_enStopBits, FlowControl a_enFlowControl) { }
            public byte Port { get; set; }
    }

    public enum BaudRate
    {
        BaudRate19200,
    }

    public enum Parity
    {
        None,
    }

    public enum StopBits
    {
        One,
    }

    public enum FlowControl
    {
        None,
    }

    public enum enCommsSettings
    {
        Serial,
        Modem,
        Hardware,
        Dialup,
        IDirect,
    }

}
