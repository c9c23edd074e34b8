/*
 * Abstract named resource that carries a workflow Status and an identity link used for canceling,
 * both raising Changing and Changed events on assignment. Setting Controller binds the current
 * status to the new controller. Cancel deletes through the controller at the cancel link's
 * address, refreshing once with Update if no link is held yet. The nested StatusActivityExtractor
 * is a ComplexPropertyField that reads the state out of a ResultSet's status.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Model
{
    /// <summary>
    /// Resource that holds workflow status and supports canceling
    /// </summary>
    public abstract class CancelableResource : NamedResource
    {
        private Status status;
        private Identity cancelLink;

        [XmlIgnore]
        public override IRestController Controller
        {
            get { return base.Controller; }
            set 
            { 
                base.Controller = value;
                // The base setter runs first, so the status is bound to the controller that was
                // just stored.
                BindToMyController(status);
            }
        }


        [DisplayAttribute(
            SingularNoun = "Status", 
            Priority = 1, 
            TypeConverterString = "Quarizo.StatusTypeConverter,Quarizo.Foundation.UI", 
            ColumnTypeString="Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI")]
        [XmlElement("status")]
        public Status Status
        {
            get { return status; }
            set
            {
                OnStatusChanging();
                status = value;
                OnStatusChanged();
            }
        }
        /// <summary>
        /// Event raised when Status has been set
        /// </summary>
        public event EventHandler StatusChanged;
        protected virtual void OnStatusChanged()
        {
            EventHandler handler = StatusChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when Status is about to be set.
        /// </summary>
        public event EventHandler StatusChanging;
        protected virtual void OnStatusChanging()
        {
            EventHandler handler = StatusChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Link to resource to perform cancel upon
        /// </summary>
        [Browsable(false)]
        [XmlElement("cancel")]
        [ReadOnly(true)]
        public Identity CancelLink
        {
            get { return cancelLink; }
            set
            {
                OnCancelLinkChanging();
                cancelLink = value;
                OnCancelLinkChanged();
            }
        }
        /// <summary>
        /// Event raised when CancelLink has been set
        /// </summary>
        public event EventHandler CancelLinkChanged;
        protected virtual void OnCancelLinkChanged()
        {
            EventHandler handler = CancelLinkChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when CancelLink is about to be set.
        /// </summary>
        public event EventHandler CancelLinkChanging;
        protected virtual void OnCancelLinkChanging()
        {
            EventHandler handler = CancelLinkChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public virtual bool? CanCancel() 
        { 
            // The base returns null, neither true nor false; subclasses can override it to give an
            // answer.
            return null; 
        }

        public void Cancel() {

            // Update is called only when no link is held yet; the checks after it run on the
            // refreshed values, and if the link, its address or the controller is still null an
            // ApplicationException naming the DisplayName is thrown before any delete is sent.
            if (CancelLink == null) {
                Update();
            }
            if (CancelLink == null || CancelLink.Address == null || Controller == null) {
                throw new ApplicationException(string.Format("Unable to delete {0}", DisplayName));
            }
            Controller.Delete(CancelLink.Address, true);
        }


        public override void UpdateFrom(object result)
        {
            base.UpdateFrom(result);
            CancelableResource resource = result as CancelableResource;
            if (resource == null) return;

            // Assigns through the properties, so the Changing and Changed events for both status
            // and cancel link fire on each copy, even when the values are equal.
            Status = resource.status;
            CancelLink = resource.cancelLink;
        }


         public class StatusActivityExtractor : ComplexPropertyField
        {
            public StatusActivityExtractor() {
                Type = typeof(ResultSet);
                Name = "Status";
                Weight = 2.0F;
                Priority = 1;
            }

            /// <summary>
            /// Takes a ResultSet and returns its status State; any other object, or a ResultSet
            /// without a status, yields null, and the index argument is ignored.
            /// </summary>
            public override object GetValue(object resource, object[] index)
            {
                ResultSet rs = resource as ResultSet;
                if (rs == null) return null;
                if (rs.Status == null) return null;
                return rs.Status.State;
            }
        }
    }
}
