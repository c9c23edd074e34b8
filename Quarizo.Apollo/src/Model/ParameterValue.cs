/*
 * Holds one named parameter value, optionally linked to its ParameterDefinition, and raises events
 * around every change. ParamValue is the stored, serialized value; Value reads the same value but
 * falls back to the definition's default. Equality compares the name, the effective Value and
 * IsFirstOfRepeating.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Model
{
	[Serializable()]
    [XmlInclude(typeof(string[]))]
	public class ParameterValue
	{
		private string paramDefName;
		private object paramValue;
		private object value;

		[XmlIgnore()]
		private bool isFirstOfRepeating;
		[XmlIgnore()]
		public bool IsFirstOfRepeating
		{
			get { return this.isFirstOfRepeating; }
			set { this.isFirstOfRepeating = value; }
		}

		[XmlIgnore()]
		private ParameterDefinition definition;
		[XmlIgnore()]
		public ParameterDefinition Definition
		{
			get{ return this.definition;}
			set { this.definition = value; }
		}

		/// <summary>
		/// Both constructors mark the value as the first of a repeating set; the flag is not
		/// serialized, so a deserialized value gets true from here.
		/// </summary>
		public ParameterValue()
		{
			this.IsFirstOfRepeating = true;

		}
		public ParameterValue(string paramdefName, object value)
		{
			this.paramDefName = paramdefName;
			this.paramValue = value;
			this.IsFirstOfRepeating = true;
		}

		#region Properties...
		/// <remarks/>
		[XmlAttribute("name")]
		public string ParamDefName
		{
			get
			{
				return this.paramDefName;
			}
			set
			{
				this.paramDefName = value;
			}
		}

		/// <remarks/>
		[XmlElement("value", IsNullable = false)]
		public object ParamValue
		{
			get {
				return this.paramValue;}
			// Events fire in nested order: ParamValueChanging, ValueChanging, the assignment,
			// ValueChanged, ParamValueChanged. They fire even when the new value equals the old
			// one.
			set
			{
				this.OnParamValueChanging();
				this.OnValueChanging();
				this.paramValue = value;
				this.OnValueChanged();
				this.OnParamValueChanged();
			}
		}
		#endregion
		#region Events and Event Dispatchers...
		public event EventHandler ParamValueChanged;

		protected virtual void OnParamValueChanged()
		{
			if (this.ParamValueChanged != null)
			{
				this.ParamValueChanged(this, new EventArgs());
			}
		}

		public event EventHandler ParamValueChanging;

		protected virtual void OnParamValueChanging()
		{
			if (this.ParamValueChanging != null)
			{
				this.ParamValueChanging(this, new EventArgs());
			}
		}

		[XmlIgnore()]
		public object Value
		{
			// When no value is stored and the definition has a default, the getter writes that
			// default through the ParamValue setter. Reading Value then raises all four change
			// events once and leaves the default stored, and serialized, from then on.
			get 
			{
				if (ParamValue == null && this.Definition != null && this.Definition.DefaultValue != null)
					ParamValue = Definition.DefaultValue;
				return this.ParamValue;
			}
			set{this.ParamValue = value;}

		}

		public event EventHandler ValueChanged;

		protected virtual void OnValueChanged()
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		public event EventHandler ValueChanging;

		protected virtual void OnValueChanging()
		{
			if (this.ValueChanging != null)
			{
				this.ValueChanging(this, new EventArgs());
			}
		}
		#endregion
		#region IEquatable<Parameter> Members

		public override bool Equals(object obj)
		{
			ParameterValue rhs = obj as ParameterValue;
			if (rhs == null)
				return false;
			else
            {
                // Reads Value on both sides, which can store defaults as a side effect. Strings
                // are IEnumerable, so string values are also compared through EnumerationsEqual.
                bool valueEquals = false;
                if (this.Value is IEnumerable)
                {
                    valueEquals = Quarizo.CollectionUtils.EnumerationsEqual(Value as IEnumerable, rhs.Value as IEnumerable);
                }
                else
                    valueEquals = object.Equals(this.Value, rhs.Value);
                return valueEquals && Object.Equals(this.paramDefName, rhs.paramDefName)
					&& this.IsFirstOfRepeating == rhs.IsFirstOfRepeating; 
            }
		}

		public override int GetHashCode()
		{
			if (this.value == null)
				return 0;
			else
				return this.value.GetHashCode();
		}
		#endregion
	}
}
