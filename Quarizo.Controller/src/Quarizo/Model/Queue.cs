/*
 * Models a named queue whose schedule (period, weekdays, day of month, month, hour, minute) and
 * optional event are kept as raw strings from XML, together with its queued jobs. UpdateFrom
 * copies all of these from another Queue and binds the jobs container to this queue's controller;
 * ContainsJob calls Update on whatever is missing before comparing job addresses. QueueContainer
 * and QueueLibrary plug the type into the generic resource containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Quarizo.Model {
    [Quarizo.DataFormat(VendorScopedSubType = "queue")]
    public class Queue : NamedResource {
        public Queue() { }

        [XmlElement("period")]
        public String Period { get; set; }

        [XmlElement("day_of_week")]
        public String DayOfWeek { get; set; }

        [XmlElement("dow_in_month")]
        public String DowInMonth { get; set; }

        [XmlElement("day_of_month")]
        public String DayOfMonth { get; set; }

        [XmlElement("month")]
        public String Month { get; set; }

        [XmlElement("hour")]
        public String Hour { get; set; }

        [XmlElement("minute")]
        public String Minute { get; set; }

        [XmlElement("event")]
        public String Event { get; set; }

        [XmlElement("queuedjobs")]
        public QueuedJobContainer QueuedJobs { get; set; }

        /// <summary>
        /// Matches by Address, not by reference. Each missing level (the container, its items, a
        /// queued job's Job) gets Update called first and is then used without a further null
        /// check, so it relies on Update having filled it in.
        /// </summary>
        public Boolean ContainsJob(Job job) {
            if (QueuedJobs == null)
                Update();
            if (QueuedJobs.Items == null)
                QueuedJobs.Update();
            foreach (QueuedJob queuedJob in QueuedJobs.Items) {
                if (queuedJob.Job == null)
                    queuedJob.Update();
                if (queuedJob.Job.Address == job.Address)
                    return true;
            }
            return false;
        }

        public override void UpdateFrom(object result) {
            // The base copy runs first; if result is not a Queue, only those base values change.
            base.UpdateFrom(result);
            Queue queue = result as Queue;
            if (queue == null) return;

            Period = queue.Period;
            DayOfWeek = queue.DayOfWeek;
            DowInMonth = queue.DowInMonth;
            DayOfMonth = queue.DayOfMonth;
            Month = queue.Month;
            Hour = queue.Hour;
            Minute = queue.Minute;
            Event = queue.Event;
            QueuedJobs = queue.QueuedJobs;
            // The jobs container taken from the source is bound to this queue's controller.
            BindToMyController(queue.QueuedJobs);
        }

        public override String ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append(Name);
            // A queue with an event shows as, for example, "Nightly [Event]"; with a null or empty
            // Event only the name appears.
            if (!String.IsNullOrEmpty(Event))
                sb.Append(" [Event]");

            return sb.ToString();
        }
    }

    public class QueueContainer : ResourceContainer<Queue> { 
        /// <summary>
        /// Returns false, so this container reports that queues cannot be created through it.
        /// </summary>
        public override bool CanCreate() {
            return false;
        }
    }

    public class QueueLibrary : Library<QueueContainer> { }
}
