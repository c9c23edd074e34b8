/*
 * Carries the result of one module run as a Displayable with an issue list, which is created up
 * front so Issues is non-null unless it is set to null.
 */
using System;
using Quarizo.Model;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	[Serializable()]
	/// <summary>
	/// Contains the results of a console executable.
	/// </summary>
	public class ModuleResult : Displayable
	{
        private IssueListReference issues = new IssueListReference();
        [XmlElement("issues")]
        public IssueListReference Issues
        {
            get { return this.issues; }
            set { this.issues = value; }
        }
        /// <summary>
        /// DisplayName and DisplayType are overridden only to add XmlIgnore; they keep the base
        /// behavior but are left out of the XML.
        /// </summary>
        [XmlIgnore()]
        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
                base.DisplayName = value;
            }
        }
        [XmlIgnore()]
        public override Type DisplayType
        {
            get
            {
                return base.DisplayType;
            }
            set
            {
                base.DisplayType = value;
            }
        }
		#region Constructors...

		/// <summary>
		/// Initializes the ModuleResult 
		/// </summary>
		public ModuleResult()
		{
		}
		#endregion
	}
}
