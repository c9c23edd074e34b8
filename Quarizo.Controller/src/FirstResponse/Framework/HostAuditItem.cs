/*
 * Records one timed audit run against a named host. The TimeSpan duration is kept out of XML and
 * travels as its tick count instead, and the `ReadOnly`/`Browsable` attributes shape how a
 * property grid shows the fields.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace FirstResponse.Framework
{
    public class HostAuditItem : EntityBase
    {
        string hostName;
        DateTime timeStamp;
        TimeSpan duration;

        [ReadOnly(true)]
        public string HostName
        {
            get { return hostName; }
            set { hostName = value; }
        }

        [ReadOnly(true)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// XmlSerializer writes no content for a TimeSpan, so Duration is excluded here and carried
        /// by DurationInTicks.
        /// </summary>
        [ReadOnly(true)]
        [XmlIgnore]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Hidden from property grids because it only mirrors Duration; 1.5 seconds round-trips as
        /// 15,000,000 ticks.
        /// </summary>
        [Browsable(false)]
        public long DurationInTicks
        {
            get { return duration.Ticks; }
            set { duration = TimeSpan.FromTicks(value); }
        }
    }
}
