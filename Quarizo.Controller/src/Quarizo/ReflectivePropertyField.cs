/*
 * A property field whose name, priority and weight come from the display data a PropertyField
 * holds for the current context, and whose value is read through that PropertyField. A change to
 * Prop or Context reruns the setup. The setup throws unless both are set and Prop has display data
 * for that context.
 */
using System;
using System.Windows;

namespace Quarizo
{
    public class ReflectivePropertyField : ComplexPropertyField
    {
        private PropertyField prop;

        #region Contructors
        public ReflectivePropertyField()
            : base()
        {
            // Prop starts null here, so any change event that reruns setup throws until both Prop
            // and Context are set.
            this.PropChanged += new EventHandler(ReflectivePropertyField_PropChanged);
            this.ContextChanged += new EventHandler(ReflectivePropertyField_ContextChanged);
        }

        public ReflectivePropertyField(PropertyField prop, string context) : base()
        {
            // Fields are set directly and setup runs before the handlers are attached, so this
            // constructor runs setup exactly once and throws at once if the context has no display
            // data.
            this.prop = prop;
            this.context = context;
            InitializeProperties();

            this.PropChanged += new EventHandler(ReflectivePropertyField_PropChanged);
            this.ContextChanged += new EventHandler(ReflectivePropertyField_ContextChanged);
        }
        #endregion

        #region Events

        public event EventHandler PropChanged;

        protected virtual void OnPropChanged()
        {
            if (PropChanged != null)
                PropChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// invoked before the prop has been changed.
        /// </summary>
        public event EventHandler PropChanging;

        protected virtual void OnPropChanging()
        {
            if (PropChanging != null)
                PropChanging(this, EventArgs.Empty);
        }
        #endregion

        #region PropertyField
        public PropertyField Prop
        {
            get
            {
                return prop;
            }
            set
            {
                // Subscribers to PropChanging still see the old Prop; PropChanged then reruns
                // setup against the new one.
                OnPropChanging();
                prop = value;
                OnPropChanged();
            }
        }

        private void ReflectivePropertyField_PropChanged(object sender, EventArgs e)
        {
            InitializeProperties();
        }

        private void ReflectivePropertyField_ContextChanged(object sender, EventArgs e)
        {
            InitializeProperties();
        }

        private void InitializeProperties()
        {
            if (Prop == null)
                throw new NullReferenceException("Prop");

            if (Context == null)
                throw new NullReferenceException("Context");

            if (Prop.DisplayAttributesByContext == null || !Prop.DisplayAttributesByContext.ContainsKey(Context))
                throw new ApplicationException(string.Format("This property does not have data for context:\"{0}\"", Context));

            DisplayAttribute da = Prop.DisplayAttributesByContext[Context];

            if (da == null)
                throw new ApplicationException(string.Format("This property does not have data for context:\"{0}\"", Context));

            string immediate = "ImmediatelyAvailable";
            // Set when Prop has any entry under the "ImmediatelyAvailable" key, whatever the
            // current context is.
            isFirstPass = Prop.DisplayAttributesByContext.ContainsKey(immediate);

            // E.g. with context "reference", Name becomes that entry's SingularNoun, and Priority
            // and Weight come from the same entry.
            Name = da.SingularNoun;
            Priority = da.Priority;
            Weight = da.Weight;

        }


        public override object GetValue(object resource, object[] index)
        {
            // Reads the value from resource through Prop.Property, passing index on unchanged.
            if (Prop == null || Prop.Property == null)
                throw new NullReferenceException("Prop");


            return Prop.Property.GetValue(resource, index);
        }
        #endregion
    }
}
