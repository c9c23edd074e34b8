using System;
using System.Linq;

namespace Quarizo
{
    /// <summary>
    /// HeaderAttribut attribute is applied to a class in order to create a
    /// hearder in the MIR.  Inherit from this class and create new types of headers.
    /// </summary>
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the header name.
        /// </summary>
        private string header;
        /// <summary>
        /// The header name, which may be set through the constructor or as a named argument.
        /// </summary>
        public string Header
        {
            get { return header; }
            set { header = value; }
        }

        public HeaderAttribute() { }

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    /// <summary>
    /// Indicates a HeaderAttribute as a header with fields.
    /// </summary>
    public class HeaderWithFiedsAttribute : HeaderAttribute
    {
        public HeaderWithFiedsAttribute() { }
        public HeaderWithFiedsAttribute(string headerName) : base(headerName) { }
    }

	/// <summary>
	/// Attribute applied to a property declered in a class marked with Header attribute in order to create a field in 
	/// the MIR entry.
	/// </summary>
	public class HeaderFieldAttribute : Attribute
	{
		private string fieldName;
		private Type fieldType;

		/// <summary>
		///  Gets or sets the field name
		/// </summary>
		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		/// <summary>
		/// Allows the attribute to be used with the name supplied later as a named property.
		/// </summary>
		public HeaderFieldAttribute() { }

		/// <summary>
		/// Constructor to a header field
		/// </summary>
		/// <param name="fieldName">Name of the field</param>
		public HeaderFieldAttribute(string fieldName)
		{
			this.fieldName = fieldName;
		}

		/// <summary>
		/// This is set only as a named argument, because no constructor takes a type.
		/// </summary>
		public Type FieldType
		{
			get { return fieldType; }
			set { fieldType = value; }
		}
	}

    /// <summary>
    /// Attribute applied to a property, automatically generating mir content for
    /// array data.  Works pretty closely with HeaderFieldCollectionAttribute, but
    /// works on array types by default rather than IEnumerables.
    /// </summary>
    public class HeaderFieldArrayAttribute : Attribute
    {
        private Type itemType;

        /// <summary>
        /// Gets or sets the item type of the array being output.
        /// </summary>
        public Type ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }

        /// <summary>
        /// Constructor to a header field array
        /// </summary>
        /// <param name="itemType">Type of the datum in the underlying array</param>
        public HeaderFieldArrayAttribute(Type itemType)
        {
            this.itemType = itemType;
        }
    }

	/// <summary>
	/// Attribute applied to a header field with data stored in its text node.
	/// </summary>
	public class HeaderFieldTextAttribute : Attribute
	{
		public HeaderFieldTextAttribute() { }
	}

	/// <summary>
	/// Attribute applied to a header field with data stored as a param.
	/// </summary>
	public class HeaderFieldParamAttribute : Attribute
	{
		private string paramName;
		public string ParamName
		{
			get { return paramName; }
			set { paramName = value; }
		}

		private string indexedFormat;
		/// <summary>
		/// A format string for the parameter when it is indexed. It is not used anywhere in this
		/// file.
		/// </summary>
		public string IndexedFormat
		{
			get { return indexedFormat; }
			set { indexedFormat = value; }
		}

		public HeaderFieldParamAttribute(string paramName) { this.paramName = paramName; }
	}

    /// <summary>
    /// Attribute applied to a collection, automatically generating mir content for
    /// collection data.
    /// </summary>
    public class HeaderFieldCollectionAttribute : Attribute
    {
        private Type itemType;

        /// <summary>
        /// Gets or sets the item type of the array being output.
        /// </summary>
        public Type ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }

        /// <summary>
        /// Constructor to a header field array
        /// </summary>
        /// <param name="itemType">Type of the datum in the underlying array</param>
        public HeaderFieldCollectionAttribute(Type itemType)
        {
            this.itemType = itemType;
        }
    }

    /// <summary>
    /// Attribute applied to an enum, providing user facing text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HeaderEnumAttribute : HeaderAttribute
    {
        /// <summary>
        /// Defaults to false unless it is set as a named argument.
        /// </summary>
        private bool isDefault = false;
        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }

        private bool isPreferred = false;
        public bool IsPreferred
        {
            get { return isPreferred; }
            set { isPreferred = value; }
        }

        private string enumText;
        public string EnumText
        {
            get { return enumText; }
            set { enumText = value; }
        }

        public HeaderEnumAttribute(string enumText)
        {
            this.enumText = enumText;
        }

        public HeaderEnumAttribute() { }
    }
}
