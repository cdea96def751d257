// Stand-in for Valmebex.ModemComms' ModemPortSettings: which modem line (device) the plug-in dials
// out on, and the serial port that modem sits on.
namespace Valmebex.ModemComms
{
    public class ModemPortSettings
    {
        public ModemPortSettings()
        {
            DeviceName = "";
            Port = 0;
        }

        /// <summary>Name of the modem line, as stored in the config file ("Modem").</summary>
        public string DeviceName { get; set; }

        /// <summary>The modem line picked from ModemPort.Lines (null when none matched).</summary>
        public Line CurrentLine { get; set; }

        /// <summary>Serial port the modem sits on; 0 = not on a serial port.</summary>
        public byte Port { get; set; }
    }
}
