// Stand-in for DalleRex.CommonData's event data: the event log of one site (EventData), grouped in
// blocks per channel (EventDataBlock), made of entries of four kinds (EventEntry and its subclasses).
using System;
using System.Collections;

namespace DalleRex.CommonData
{
    public enum EventDataBlockTypes
    {
        Generic,
        Pump,
        Overflow,
        RainGauge,
    }

    public enum EventType
    {
        DataLoggingEvent,
        ThresholdEvent,
        ChangeOfStateEvent,
        SystemEvent,
    }

    /// <summary>State codes of data-logging events, as the logger reports them.</summary>
    public enum DataLoggingEventState
    {
    }

    public enum ThresholdEventState
    {
        ThresholdLowEvent = 0,
        ThresholdHighEvent = 1,
    }

    /// <summary>State codes of change-of-state events, as the logger reports them.</summary>
    public enum ChangeOfStateEventState
    {
    }

    public enum SystemEventState
    {
        ConfigChanged = 0,
        SystemOutput1Change = 1,
        SystemOutput2Change = 2,
    }

    /// <summary>The events read from one site.</summary>
    public class EventData
    {
        public EventData()
        {
            SiteName = "";
            EventDataBlocks = new ArrayList();
        }

        public string SiteName { get; set; }

        /// <summary>The blocks of this site's events (EventDataBlock).</summary>
        public ArrayList EventDataBlocks { get; private set; }

        /// <summary>Adds a block of events to this site's event data.</summary>
        public void SetEventDataBlock(EventDataBlock a_objBlock)
        {
            if (a_objBlock != null)
                EventDataBlocks.Add(a_objBlock);
        }
    }

    /// <summary>The events of one channel, with the channel's application details.</summary>
    public class EventDataBlock
    {
        public EventDataBlock(EventDataBlockTypes a_enType)
        {
            BlockType = a_enType;
            ExtraParameters = new Hashtable();
            EventDataEntries = new ArrayList();
        }

        public EventDataBlockTypes BlockType { get; private set; }
        /// <summary>Application details, e.g. "Channel", "FlowRate", "ActiveHigh", "HeightPerTip".</summary>
        public Hashtable ExtraParameters { get; private set; }
        /// <summary>The entries (EventEntry) in the order they were added.</summary>
        public ArrayList EventDataEntries { get; private set; }

        public void AddEvent(EventEntry a_objEntry)
        {
            EventDataEntries.Add(a_objEntry);
        }
    }

    public class EventEntry
    {
        public DateTime EventTime { get; set; }
        public EventType EventType { get; set; }
    }

    public class DataLoggingEventEntry : EventEntry
    {
        public DataLoggingEventEntry()
        {
            EventType = EventType.DataLoggingEvent;
        }

        public DataLoggingEventState EventState { get; set; }
    }

    public class ThresholdEventEntry : EventEntry
    {
        public ThresholdEventEntry()
        {
            EventType = EventType.ThresholdEvent;
            Channel = "";
        }

        public string Channel { get; set; }
        public double Value { get; set; }
        public ThresholdEventState EventState { get; set; }
        public double ThresholdValue { get; set; }
        public bool Alarmed { get; set; }
    }

    public class ChangeOfStateEventEntry : EventEntry
    {
        public ChangeOfStateEventEntry()
        {
            EventType = EventType.ChangeOfStateEvent;
            Channel = "";
        }

        public string Channel { get; set; }
        public ChangeOfStateEventState EventState { get; set; }
        public EventDataBlockTypes DataBlockType { get; set; }
    }

    public class SystemEventEntry : EventEntry
    {
        public SystemEventEntry()
        {
            EventType = EventType.SystemEvent;
        }

        public SystemEventState EventState { get; set; }
        public int OutputIndex { get; set; }
    }
}
