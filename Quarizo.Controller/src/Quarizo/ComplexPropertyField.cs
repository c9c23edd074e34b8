/*
 * Abstract base for a named field whose value a subclass computes from a resource through
 * GetValue, with display settings: a first-pass flag, a context string, a name, an integer
 * priority, a float weight and a Type. Each setter raises a Changing event, stores the value in a
 * protected field, then raises a Changed event, so listeners see the old value in the first event
 * and the new one in the second. Both events fire on every assignment, even one that repeats the
 * current value. ToString combines name, priority, weight and context into one display string.
 */
using System;
using System.Xml.Serialization;
using System.Security.Permissions;

namespace Quarizo
{
    #region ComplexPropertyField abstract base class
    public abstract class ComplexPropertyField : IComplexPropertyField
    {
        #region Protected fields
        /// <summary>
        /// Backing fields for the properties below; a subclass that assigns one of these directly
        /// changes the value without raising either of its events.
        /// </summary>
        protected bool isFirstPass;
        protected string context;
        protected string name;
        protected int priority;
        protected float weight;
        protected Type type;
        #endregion

        #region Public members
        /// <summary>
        /// Subclasses implement this to pull this field's value out of a resource; the status
        /// extractor in CancelableResource, for example, ignores the index array and returns null
        /// when the resource is not of the kind it expects.
        /// </summary>
        abstract public object GetValue(object resource, object[] index);

        #region IsFirstPass property and associated event

        public bool IsFirstPass
        {
            get { return isFirstPass; }
            set
            {
                // Raised before the assignment, so a handler reading IsFirstPass still gets the
                // previous value; there is no equality check, so setting the same value raises
                // both events anyway, and the other five properties follow the same order.
                OnIsFirstPassChanging();
                isFirstPass = value;
                OnIsFirstPassChanged();
            }
        }

        /// <summary>
        /// Event raised when IsFirstPass has been set
        /// </summary>
        public event EventHandler IsFirstPassChanged;
        protected virtual void OnIsFirstPassChanged()
        {
            // Copying the delegate to a local before the null check means a handler removed by
            // another thread between the check and the call cannot cause a null invocation; every
            // raise method here uses this pattern and is virtual, so subclasses can add behavior
            // around the raise.
            EventHandler handler = IsFirstPassChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when IsFirstPass is about to be set.
        /// </summary>
        public event EventHandler IsFirstPassChanging;
        protected virtual void OnIsFirstPassChanging()
        {
            EventHandler handler = IsFirstPassChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion

        #region Context property and associated event

        public string Context
        {
            get { return context; }
            set
            {
                OnContextChanging();
                context = value;
                OnContextChanged();
            }
        }

        /// <summary>
        /// Event raised when Context has been set
        /// </summary>
        public event EventHandler ContextChanged;
        protected virtual void OnContextChanged()
        {
            EventHandler handler = ContextChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when Context is about to be set.
        /// </summary>
        public event EventHandler ContextChanging;
        protected virtual void OnContextChanging()
        {
            EventHandler handler = ContextChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion

        #region Name property and associated event

        public string Name
        {
            get { return name; }
            set
            {
                OnNameChanging();
                name = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// Event raised when Name has been set
        /// </summary>
        public event EventHandler NameChanged;
        protected virtual void OnNameChanged()
        {
            EventHandler handler = NameChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when Name is about to be set.
        /// </summary>
        public event EventHandler NameChanging;
        protected virtual void OnNameChanging()
        {
            EventHandler handler = NameChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion

        #region Priority property and associated event

        public int Priority
        {
            get { return priority; }
            set
            {
                OnPriorityChanging();
                priority = value;
                OnPriorityChanged();
            }
        }

        /// <summary>
        /// Event raised when Priority has been set
        /// </summary>
        public event EventHandler PriorityChanged;
        protected virtual void OnPriorityChanged()
        {
            EventHandler handler = PriorityChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when Priority is about to be set.
        /// </summary>
        public event EventHandler PriorityChanging;
        protected virtual void OnPriorityChanging()
        {
            EventHandler handler = PriorityChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion

        #region Weight property and associated event

        public float Weight
        {
            get { return weight; }
            set
            {
                OnWeightChanging();
                weight = value;
                OnWeightChanged();
            }
        }

        /// <summary>
        /// Event raised when Weight has been set
        /// </summary>
        public event EventHandler WeightChanged;
        protected virtual void OnWeightChanged()
        {
            EventHandler handler = WeightChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when Weight is about to be set.
        /// </summary>
        public event EventHandler WeightChanging;
        protected virtual void OnWeightChanging()
        {
            EventHandler handler = WeightChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion

        #region Type property and associated event

        public Type Type
        {
            get { return type; }
            set
            {
                OnTypeChanging();
                type = value;
                OnTypeChanged();
            }
        }

        /// <summary>
        /// Event raised when Type has been set
        /// </summary>
        public event EventHandler TypeChanged;
        protected virtual void OnTypeChanged()
        {
            EventHandler handler = TypeChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Event raised when Type is about to be set.
        /// </summary>
        public event EventHandler TypeChanging;
        protected virtual void OnTypeChanging()
        {
            EventHandler handler = TypeChanging;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion
        #endregion

        #region System.Object overrides
        public override string ToString()
        {
            // Formats as Name (Priority:Weight) [Context]; for example the status extractor, with
            // Name "Status", Priority 1, Weight 2.0 and no context set, gives "Status (1:2) []"
            // because string.Format writes a null argument as empty.
            return string.Format("{0} ({1}:{2}) [{3}]", Name, Priority, Weight, Context);
        }
        #endregion
    }
    #endregion
}
