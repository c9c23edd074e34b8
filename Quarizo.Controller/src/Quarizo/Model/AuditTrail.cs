/*
 * Audit record resource holding who did what, when, with which result, message and reason, plus a
 * link to the resource it concerns. The constructor subscribes to the object's own TargetChanged
 * event, so each assignment through Target binds the new target to this object's controller.
 * UpdateFrom copies another AuditTrail's fields and binds the copied values in one call. The
 * overrides at the end re-declare inherited members to attach audit-specific display and XML
 * metadata, and Name and DisplayName fall back to Action when the inherited value is null or
 * empty.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml.XPath;

namespace Quarizo.Model
{
    [Display(SingularNoun = "audit trail", ImageKey = "audit trail")]
    [DataFormat(VendorScopedSubType="audittrail")]
    public class AuditTrail : NamedResource, ITargetUser
    {
        private Resource target;
        private string result;
        private string user;
        private string action;
        private DateTime timeStamp;

        public AuditTrail() : base() {
            // Subscribing here ties binding to the Target setter: every assignment through it,
            // including one made by XML deserialization, ends in BindToMyController on the new
            // value.
            TargetChanged += new EventHandler(AuditTrail_TargetChanged);
        }

        [Browsable(false)]
        public override bool CanCreateShallowCopy
        {
            get { return false; }
        }

        void AuditTrail_TargetChanged(object sender, EventArgs e)
        {
            BindToMyController(target);
        }

        /// <summary>
        /// Returns the stored target field directly, the same reference the Target getter gives.
        /// </summary>
        public Resource GetRawTarget() {
            return target;
        }

        [XmlElement("target")]
        public Resource Target
        {
            get { return target; }
            set
            {
                // Unlike the other event-raising properties in these files, Target has no Changing
                // event; only TargetChanged is raised, after the field is set.
                target = value;
                OnTargetChanged();
            }
        }
        /// <summary>
        /// Event raised when Target has been set
        /// </summary>
        public event EventHandler TargetChanged;
        protected virtual void OnTargetChanged()
        {
            EventHandler handler = TargetChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }


        [XmlElement("result")]
        public string Result
        {
            get { return result; }
            set
            {
                result = value;
                OnResultChanged();
            }
        }
        /// <summary>
        /// Event raised when Result has been set
        /// </summary>
        public event EventHandler ResultChanged;
        protected virtual void OnResultChanged()
        {
            EventHandler handler = ResultChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }


        [DisplayName("Who")]
        [ReadOnly(true)]
        [XmlElement("user")]
        public string User {
            get { return user; }
            set { user = value; }
        }


        [DisplayName("What")]
        [XmlElement("action")]
        [ReadOnly(true)]
        public string Action {
            get { return action; }
            set { action = value; }
        }


        [DisplayName("When")]
        [XmlElement("timestamp")]
        [ReadOnly(true)]
        public DateTime TimeStamp {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        [XmlElement("message")]
        [ReadOnly(true)]
        public string Message { get; set; }

        [XmlElement("reason")]
        [ReadOnly(true)]
        public string Reason { get; set; }

        #region Base class overrides
        public override void UpdateFrom(object result)
        {
            base.UpdateFrom(result);
            AuditTrail at = result as AuditTrail;
            if (at == null) return;

            // The target is replaced only when one side is null: with a local target X and an
            // incoming Y the local X is kept, with X and an incoming null the target becomes null,
            // and with a null local target the incoming one is taken.
            if (target == null || at.target == null) 
                target = at.target;
            
            // Fields are assigned directly, so neither TargetChanged nor ResultChanged fires here;
            // the explicit BindToMyController call below binds the copied values instead, and
            // this.result is needed because the parameter named result hides the field.
            action = at.action;
            timeStamp = at.timeStamp;
            user = at.user;
            Message = at.Message;
            Reason = at.Reason;
            this.result = at.result;
            
            BindToMyController(this.result, action, target, timeStamp, user);
        }


        #region Property visibility changed/overrides

        [Browsable(false)]
        [DisplayAttribute(Context = "ContentView", SingularNoun = "Creator", Priority = 6, Weight = 1.0F)]
        [DisplayAttribute(Context = "ImmediatelyAvailable", SingularNoun = "Creator", Priority = 6, Weight = 1.0F)]
        [Category("Resource")]
        [DisplayName("Audit Trail Item created by")]
        [XmlAttribute("author")]
        [ReadOnly(true)]
        public override string Author
        {
            // Overridden only to attach read-only, creator-labelled display and XML metadata; the
            // value itself is kept by the base class, and Updater below does the same for the
            // updater.
            get { return base.Author; }
            set { base.Author = value; }
        }

        [Browsable(false)]
        [DisplayAttribute(Context = "ContentView", SingularNoun = "Updater", Priority = 8, Weight = 1.0F)]
        [DisplayAttribute(Context = "ImmediatelyAvailable", SingularNoun = "Updater", Priority = 8, Weight = 1.0F)]
        [Category("Resource")]
        [DisplayName("Audit Trail Item updated by")]
        [XmlAttribute("updater")]
        [ReadOnly(true)]
        public override string Updater
        {
            get { return base.Updater; }
            set { base.Updater = value; }
        }


        [Browsable(false)]
        [Display(Context = "ImmediatelyAvailable", SingularNoun = "Name", Priority = 1, Weight = 1.0F)]
        [Display(Context = "ContentView", SingularNoun = "Name", Priority = 1, Weight = 1.0F)]
        [Display(Context = "Target", SingularNoun = "Target Name", Priority = 3, Weight = 1.0F)]
        public override string DisplayName
        {
            get 
            {
                // Falls back to Action when the inherited display name is null or empty; Name
                // below applies the same rule to the inherited name, while its setter still writes
                // to the base.
                if (String.IsNullOrEmpty(base.DisplayName))
                    return Action;
                else
                    return base.DisplayName;
            }
        }

        [Category("Name")]
        [XmlAttribute("name")]
        [ReadOnly(true)]
        [Browsable(true)]
        [RequiredForCommit]
        [Display(SingularNoun = "Name", Priority = 0, ColumnTypeString = "Quarizo.UI.ResourceImageTextBoxColumn,Quarizo.Foundation.UI")]
        public override string Name
        {
            get 
            {
                if (String.IsNullOrEmpty(base.Name))
                    return Action;
                else
                    return base.Name;
            }
            set { base.Name = value; }
        }

        #endregion

        #endregion
    }
}
