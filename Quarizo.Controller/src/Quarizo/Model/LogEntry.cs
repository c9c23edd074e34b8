/*
 * Models one log record as a named resource. It holds the target resource, the acting user,
 * service, proxied-for value, event number, type, level, summary, details, a timestamp and an
 * optional event time. Every property maps to a snake_case XML element and is flagged ReadOnly, so
 * property grids show it without allowing edits. UpdateFrom refreshes an existing instance in
 * place from another LogEntry. CanCreateShallowCopy opts the type out of shallow copying.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Model
{
    [DataFormat(VendorScopedSubType = "logentry")]
    [Display(SingularNoun = "log entry", ImageKey = "log entry")]
    public class LogEntry : NamedResource
    {
        private Resource target;
        [XmlElement("target")]
        [ReadOnly(true)]
        public Resource Target
        {
            get { return this.target; }
            set { this.target = value; }
        }

        /// <summary>
        /// ExpandableObjectConverter lets a property grid expand the user into its own
        /// sub-properties.
        /// </summary>
        private VersionSelector user;
        [XmlElement("user")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ReadOnly(true)]
        public VersionSelector User
        {
            get { return this.user; }
            set { this.user = value; }
        }

        private string service;
        [ReadOnly(true)]
        [XmlElement("service")]
        public string Service
        {
            get { return this.service; }
            set { this.service = value; }
        }

        private string proxiedFor;
        [ReadOnly(true)]
        [XmlElement("proxied_for")]
        public string ProxiedFor
        {
            get { return this.proxiedFor; }
            set { this.proxiedFor = value; }
        }

        private long eventNumber;
        [ReadOnly(true)]
        [XmlElement("event_number")]
        public long EventNumber
        {
            get { return this.eventNumber; }
            set { this.eventNumber = value; }
        }

        private string eventType;
        [ReadOnly(true)]
        [XmlElement("event_type")]
        public string EventType
        {
            get { return this.eventType; }
            set { this.eventType = value; }
        }

        private string eventLevel;
        [ReadOnly(true)]
        [XmlElement("event_level")]
        public string EventLevel
        {
            get { return this.eventLevel; }
            set { this.eventLevel = value; }
        }

        private string eventSummary;
        [XmlElement("event_summary")]
        [ReadOnly(true)]
        public string EventSummary
        {
            get { return this.eventSummary; }
            set { this.eventSummary = value; }
        }

        private string eventDetails;
        [XmlElement("event_details")]
        [ReadOnly(true)]
        public string EventDetails
        {
            get { return this.eventDetails; }
            set { this.eventDetails = value; }
        }

        private DateTime timeStamp;
        [ReadOnly(true)]
        [XmlElement("timestamp")]
        public DateTime TimeStamp
        {
            get { return this.timeStamp; }
            set { this.timeStamp = value; }
        }

        /// <summary>
        /// Nullable, unlike TimeStamp, so a record with no event time can be told apart from one
        /// holding DateTime's default value.
        /// </summary>
        private DateTime? eventTime;
        [XmlElement("time_event")]
        [ReadOnly(true)]
        public DateTime? EventTime
        {
            get { return this.eventTime; }
            set { this.eventTime = value; }
        }

        /// <summary>
        /// The base class is updated first. Then, only when the source is a LogEntry, every field
        /// here is overwritten from it. Any other source type leaves these fields untouched.
        /// </summary>
        public override void UpdateFrom(object result)
        {
            base.UpdateFrom(result);
            LogEntry other = result as LogEntry;
            if (other == null) return;
            eventDetails = other.eventDetails;
            eventLevel = other.eventLevel;
            eventNumber = other.eventNumber;
            eventSummary = other.eventSummary;
            eventTime = other.eventTime;
            eventType = other.eventType;
            proxiedFor = other.proxiedFor;
            service = other.service;
            target = other.target;
            timeStamp = other.timeStamp;
            user = other.user;
            // Runs after user and target are replaced, so it receives the newly copied objects
            // rather than the previous ones.
            this.BindToMyController(user, target);
        }

        /// <summary>
        /// Hidden from property grids by Browsable(false), and always false for log entries.
        /// </summary>
        [Browsable(false)]
        public override bool CanCreateShallowCopy
        {
            get { return false; }
        }
    }
}
