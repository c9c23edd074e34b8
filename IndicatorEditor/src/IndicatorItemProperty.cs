/*
 * Holds the string values of one indicator item for display, using System.ComponentModel
 * attributes to group each value under a category, describe it and mark it read-only. Only Content
 * and Comment lack ReadOnly(true), so they are the only values a property grid or similar
 * component reading these attributes would let the user edit.
 */
using System;
using System.ComponentModel;

namespace IndicatorEditor
{
	[DefaultProperty("id")]
	public class IndicatorItemProperty
	{
		/// <summary>
		/// Every backing field starts as null, so any value that is never assigned reads back as
		/// null.
		/// </summary>
		string _id = null;
		string _condition = null;
		string _document = null;
		string _search = null;
		string _contexttype = null;
		string _contenttype = null;
		string _contentlength = null;
		string _content = null;
		string _comment = null;

		[ReadOnly(true),
			Category("Indicator Item"),
			Description("Unique ID of the Indicator Item.")]
		public string ID
		{
			get { return _id; }
			set { _id = value; }
		}

		[ReadOnly(true),
			Category("Indicator Item"),
			Description("Condition")]
		public string Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		[ReadOnly(true),
			Category("Context"),
			Description("Indicates the type of document that will be searched.")]
		public string Document
		{
			get { return _document; }
			set { _document = value; }
		}

		[ReadOnly(true),
			Category("Context"),
			Description("Indicates the term that will be evaluated.")]
		public string Search
		{
			get { return _search; }
			set { _search = value; }
		}

		[ReadOnly(true),
			Category("Context"),
			Description("Context Type")]
		public string ContextType
		{
			get { return _contexttype; }
			set { _contexttype = value; }
		}

		[ReadOnly(true),
			Category("Content"),
			Description("Indicates the data type of the content.")]
		public string ContentType
		{
			get { return _contenttype; }
			set { _contenttype = value; }
		}

		/// <summary>
		/// Content is not marked read-only. Its setter only stores the value, so changing it leaves
		/// Length unchanged.
		/// </summary>
		[Category("Content"),
			Description("The data that will be searched for.")]
		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}

		[
		ReadOnly(true),
		Category("Content"),
		Description("The length of the content")]
		public string Length
		{
			// The length is kept as a string in its own field rather than computed from Content.
			get { return _contentlength; }
			set { _contentlength = value; }
		}


		/// <summary>
		/// Comment is not marked read-only, so it is editable in the same way as Content.
		/// </summary>
		[Category("Comment"),
			Description("The comment associated with the indicator item.")]
		public string Comment
		{
			get { return _comment; }
			set { _comment = value; }
		}
	}
}
