/*
 * List of parameter values that can also look up a value by name and build new values from a set
 * of parameter definitions. The name-based Add finds the matching definition in Definitions, then
 * the definition-based Add asks that definition to create the value, which is appended.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [Serializable()]
    public class ParameterList : List<ParameterValue>
    {
        #region Properties...
        /// <remarks/>
        [XmlIgnore()]
        private ParameterDefinitionList definitions;
        [XmlIgnore()]
        public ParameterDefinitionList Definitions
        {
            get { return this.definitions; }
            set { this.definitions = value; }
        }

        /// <summary>
        /// Return the parmameter specified by name, or null if not found.
        /// </summary>
        public ParameterValue this[string name]
        {
            // List.Find returns the first value whose ParamDefName matches exactly, or null when
            // none does; a later duplicate name is never returned.
            get
            {
                return this.Find(delegate(ParameterValue pv) { return pv.ParamDefName == name; });
            }
        }
        #endregion
        #region Constructors...
        public ParameterList() { }

        public ParameterList(IEnumerable<ParameterValue> collection) : base(collection) { }

        public ParameterList(params ParameterValue[] parameters)
            : base(parameters)
        {
        }
        #endregion
        #region Methods...
        /// <summary>
        /// Definitions must be set beforehand, since it is searched without a null check; an
        /// unknown name throws ArgumentException whose message includes Definitions.
        /// </summary>
        public void Add(string name, object value)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (value == null)
                throw new ArgumentNullException("value");
            ParameterDefinition pd = this.definitions.Find(findPd => findPd.ParameterName == name);
            if (pd == null)
                throw new ArgumentException(string.Format("No parameter named {0} found in Definitions.  Available parameters are:\n{1}",name,this.Definitions));
            this.Add(pd, value);
        }
		public void Add(ParameterDefinition pd, object value)
		{
            ParameterValue pv = pd.CreateValue(value);
            this.Add(pv);
		}
		#endregion

		#region IEquatable<Parameter> Members

		/// <summary>
		/// Equality compares the elements through CollectionsEqual; Definitions is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			ParameterList rhs = obj as ParameterList;
			if (rhs == null)
				return false;
			else
				return Quarizo.CollectionUtils.CollectionsEqual(this, rhs);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
