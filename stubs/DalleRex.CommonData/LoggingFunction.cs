// Stand-in for DalleRex.CommonData's LoggingFunction: one block of logged readings of one channel's
// logging function, as read back from a logger and handed to the database.
using System;
using System.Collections;

namespace DalleRex.CommonData
{
    public class LoggingFunction
    {
        public LoggingFunction()
        {
            SiteName = "";
            ChannelName = "";
            Units = new DataUnitsType();
            TimeStamps = new ArrayList();
            Values = new ArrayList();
        }

        public string SiteName { get; set; }
        public string ChannelName { get; set; }
        public ReadingsTypeEnum ReadingsType { get; set; }
        public DataUnitsType Units { get; set; }
        public TimeSpan Interval { get; set; }
        public ArrayList TimeStamps { get; set; }   // DateTime
        public ArrayList Values { get; set; }       // double
    }
}
