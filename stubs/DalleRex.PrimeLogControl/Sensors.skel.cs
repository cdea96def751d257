// SKELETON: stand-in declarations for DalleRex.PrimeLogControl.Sensors (to be filled in)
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
using Valmebex.ModemComms;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace DalleRex.PrimeLogControl.Sensors
{
    public partial class DigitalSensor
    {
            public DigitalSensor() { }
            public int SensorType { get; set; }
            public byte SensorConfig { get; set; }
            public int SensorNumber { get; set; }
            public DigitalApplication Application { get; set; }
            public CmdHostDigitalInfo.enDigApp ApplicationInt { get; set; }
    }

    public partial class AnalogueSensor
    {
            public AnalogueSensor() { }
            public AnalogueSensorType Sensor { get; set; }
            public byte SensorConfig { get; set; }
            public int SensorIndex { get; set; }
            public int SensorNumber { get; set; }
            public bool SensorInternal { get; set; }
            public enAnaApp ApplicationInt { get; set; }
            public AnalogueApplication Application { get; set; }
            public void SetSensor(int a_intSensorIndex) { throw new NotImplementedException(); }
            public void SetSensor(enAnaSensType a_enSensorType) { throw new NotImplementedException(); }
            public double CalAnalogueValue(uint a_uintRaw, bool a_bln1, bool a_bln2) { throw new NotImplementedException(); }
    }

    public partial class AnalogueSensorType
    {
            public AnalogueSensorType() { }
            public enAnaSensType enType { get; set; }
            public float PCAL { get; set; }
            public float Offset { get; set; }
            public float GroundLevel { get; set; }
            public float AmpGain { get; set; }
            public float Range { get; set; }
    }

    public partial class TransducerSensor : AnalogueSensorType
    {
            public TransducerSensor() { }
            public TransducerSensor(float a_fltPCal, float a_fltOffset, float a_fltGroundLevel, float a_fltAmpGain, float a_fltRange) { }
            public float NonLinear { get; set; }
    }

    public partial class CurrentSensor : AnalogueSensorType
    {
            public CurrentSensor() { }
            public CurrentSensor(float a_fltRange, float a_fltOffset, float a_fltAmpGain) { }
            public uint CurrentGain { get; set; }
            public uint CurrentImpendence { get; set; }
            public uint CurrentOffset { get; set; }
            public float MinScale { get; set; }
            public float FullScale { get; set; }
    }

    public partial class VoltageSensor : AnalogueSensorType
    {
            public VoltageSensor() { }
            public VoltageSensor(float a_fltRange, float a_fltOffset, float a_fltAmpGain) { }
            public uint VoltGain { get; set; }
            public uint VoltImpendance { get; set; }
            public uint VoltOffset { get; set; }
            public float MinScale { get; set; }
            public float FullScale { get; set; }
    }

}
