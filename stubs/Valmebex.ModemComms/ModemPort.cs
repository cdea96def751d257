// Stand-in for Valmebex.ModemComms' ModemPort, its modem lines (Lines/Line) and the call in
// progress (ModemCall/CallStates). There is no modem hardware: the lines are the names listed in
// the environment variable PRIMELOG_MODEM_LINES (';'-separated), default one line
// "Simulated Modem". The Logger stand-in sets TheCall.CallStates during a modem session.
using System;
using System.Collections;

namespace Valmebex.ModemComms
{
    public class ModemPort
    {
        /// <summary>Environment variable that lists the modem lines, ';'-separated.</summary>
        public const string LinesVariable = "PRIMELOG_MODEM_LINES";
        /// <summary>The one line offered when the variable is not set.</summary>
        public const string DefaultLineName = "Simulated Modem";

        private static Lines s_objLines;
        private static readonly ModemCall s_objCall = new ModemCall();

        public ModemPort()
        {
        }

        /// <summary>Looks the modem lines up again and returns how many there are.</summary>
        public static int NumberOfDevices()
        {
            s_objLines = ReadLines();
            return s_objLines.Count;
        }

        /// <summary>The modem lines (looked up on first use).</summary>
        public static Lines Lines
        {
            get
            {
                if (s_objLines == null)
                    s_objLines = ReadLines();
                return s_objLines;
            }
        }

        /// <summary>The call in progress (CallStates.Off when there is none).</summary>
        public static ModemCall TheCall
        {
            get { return s_objCall; }
        }

        private static Lines ReadLines()
        {
            Lines objLines = new Lines();
            string strSetting = Environment.GetEnvironmentVariable(LinesVariable);
            if (strSetting != null)
            {
                foreach (string strName in strSetting.Split(';'))
                {
                    if (strName.Trim().Length > 0)
                        objLines.Add(new Line(strName.Trim(), true));
                }
            }
            if (objLines.Count == 0)
                objLines.Add(new Line(DefaultLineName, true));
            return objLines;
        }
    }

    /// <summary>The modem call: its state is set by whoever dials and read by PWAutoDial.</summary>
    public class ModemCall
    {
        // volatile: PWAutoDial spins on this value while another thread ends the call.
        private volatile int m_intState = (int)CallStates.Off;

        public CallStates CallStates
        {
            get { return (CallStates)m_intState; }
            set { m_intState = (int)value; }
        }
    }

    public enum CallStates
    {
        Off,
        Dialling,
        Connected,
    }

    /// <summary>The modem lines available on this machine.</summary>
    public class Lines : IEnumerable
    {
        private readonly ArrayList m_objLines = new ArrayList();

        public int Count { get { return m_objLines.Count; } }

        public Line this[int a_intIndex] { get { return (Line)m_objLines[a_intIndex]; } }

        internal void Add(Line a_objLine)
        {
            m_objLines.Add(a_objLine);
        }

        public IEnumerator GetEnumerator()
        {
            return m_objLines.GetEnumerator();
        }
    }

    /// <summary>One modem line (device).</summary>
    public class Line
    {
        private readonly string m_strName;
        private readonly bool m_blnValid;

        public Line(string a_strName, bool a_blnValid)
        {
            m_strName = a_strName;
            m_blnValid = a_blnValid;
        }

        public bool LineValid { get { return m_blnValid; } }
        public string LineName { get { return m_strName; } }

        public override string ToString()
        {
            return m_strName;
        }
    }
}
