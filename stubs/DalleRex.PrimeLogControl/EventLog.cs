// Stand-in for DalleRex.PrimeLogControl's event log (the logger's list of events read back) and the
// progress report that Logger raises during long operations.
using System;
using System.Collections;

namespace DalleRex.PrimeLogControl
{
    [Serializable]
    public class EventLog
    {
        ArrayList m_arrEntries = new ArrayList();
        public EventLog() { }
        /// <summary>EventLogEntry items, oldest first.</summary>
        public ArrayList EventLogEntries { get { return m_arrEntries; } }
    }

    /// <summary>One logged event. EventState holds the state code of the EventType's state enum.</summary>
    [Serializable]
    public class EventLogEntry
    {
        public EventLogEntry() { }
        public EventLogEntry(DalleRex.CommonData.EventType a_enType, int a_intState, int a_intChannel, DateTime a_dtDateTime)
        {
            EventType = a_enType; EventState = a_intState; m_intChannel = a_intChannel; m_dtDateTime = a_dtDateTime;
        }
        public int EventState { get; set; }
        public DalleRex.CommonData.EventType EventType { get; set; }
        /// <summary>LoggChannel index the event belongs to (0 for system events).</summary>
        public int m_intChannel;
        public double m_dblValue;
        public byte m_bytCVR;
        public DateTime m_dtDateTime;
    }

    public class ProgressBarUpdateEventArgs : EventArgs
    {
        public ProgressBarUpdateEventArgs(enProgressType a_enType, string a_strValue)
        {
            ProgressType = a_enType; ProgressValue = a_strValue;
        }
        public enProgressType ProgressType { get; private set; }
        /// <summary>Message text, or the number (as text) for NoOfItems/MaxItems.</summary>
        public string ProgressValue { get; private set; }
    }
}
