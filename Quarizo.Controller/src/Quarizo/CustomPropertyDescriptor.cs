/*
 * Wraps an existing PropertyDescriptor and forwards each value operation and metadata property to
 * it, so the wrapper can stand where the original descriptor is expected while a subclass
 * overrides selected members.
 */
using System;
using System.ComponentModel;

namespace Quarizo
{
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
		private PropertyDescriptor parent;
            
		/// <summary>
		/// base(parent) copies the name and attributes from parent, and the field keeps parent for
		/// the forwarding overrides below.
		/// </summary>
		public CustomPropertyDescriptor(PropertyDescriptor parent)
            : base(parent)
		{
			this.parent = parent;
		}
		
        /// <summary>
        /// Builds from a name and attribute list only; the parent field is left null here.
        /// </summary>
        public CustomPropertyDescriptor(string name, Attribute[] attrs)
            : base(name, attrs)
		{
				
		}

            /// <summary>
            /// Each override below returns or performs exactly what parent does for the same
            /// component, with no logic of its own.
            /// </summary>
            public override bool CanResetValue(object component)
            {
                return this.parent.CanResetValue(component);
            }

            public override Type ComponentType
            {
                get
                {
                    return this.parent.ComponentType;
                }
            }

            public override object GetValue(object component)
            {
                return this.parent.GetValue(component);
            }

            /// <summary>
            /// Returns parent's description rather than reading this descriptor's own attribute
            /// list.
            /// </summary>
            public override string Description
            {
                get
                {
                    return this.parent.Description;
                }
            }

            public override string Category
            {
                get
                {
                    return this.parent.Category;
                }
            }

            public override string DisplayName
            {
                get
                {
                    return this.parent.DisplayName;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return this.parent.IsReadOnly;
                }
            }

            public override void ResetValue(object component)
            {
                this.parent.ResetValue(component);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return this.parent.ShouldSerializeValue(component);
            }

            public override void SetValue(object component, object value)
            {
                this.parent.SetValue(component, value);
            }

            public override Type PropertyType
            {
                get { return this.parent.PropertyType; }
            }


    }
}
