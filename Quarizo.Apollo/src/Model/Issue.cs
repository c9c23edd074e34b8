using System;
using System.Xml.Serialization;
using Quarizo;

namespace Quarizo.Model
{
	/// <summary>
	/// Represents a comparison issue, for collecting data for auditing purposes.
	/// </summary>
	[XsdDataFormat("http://schemas.quarizo.com/2010/09/", "issue")]
	[Display(ImageKey="issue", SingularNoun="issue")]
	[Serializable]
	public class Issue : Displayable
	{
		/// <summary> The number of the issue, for identifying them.
		/// </summary>
		long number;
		/// <summary>The comparison level (Error, Warning, Info)
		/// </summary>
		IssueLevel level;
		/// <summary>
		/// The human-readable description of the issue.
		/// </summary>
		string summary;
		/// <summary>
		/// The error or warning code string.
		/// </summary>
		string code;
		/// <summary>
		/// Reference code
		/// </summary>
		string reference;
		/// <summary>
		/// Context object that lets you link to the containing object.
		/// </summary>
		object context;
		/// <summary>
		/// Context summary to allow for serialization when the context object doesn't have one.
		/// </summary>
		string contextSummary;

		/// <summary>
		/// Default ctor. Necessary for serialization.
		/// </summary>
		public Issue()
		{ }

		/// <summary>
		/// Constructs an issue with a level, a summary and a number.
		/// </summary>
		public Issue(IssueLevel level, string summary, long number)
		{
			// Setting Number also fills Code when Code is null, so number 42 gives Code "42".
			Level = level;
			Summary = summary;
			Number = number;
		}

		/// <summary>
		/// Gets or sets the issue number.
		/// </summary>
		[XmlAttribute("number")]
		public virtual long Number
		{
			get { return number; }
			set
			{
				// Code is only defaulted while it is null. An explicit Code set before Number
				// survives, and a later Number change does not update a Code that is already set.
				number = value;
				if (Code == null)
					Code = number.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the issue level.
		/// </summary>
		[XmlAttribute("level")]
		public virtual IssueLevel Level
		{
			get { return level; }
			set { level = value; }
		}

		/// <summary>Gets or sets the issue summary.
		/// </summary>
		[XmlAttribute("summary")]
		public virtual string Summary
		{
			get { return summary; }
			set { summary = value; }
		}

		/// <summary>
		/// Gets or sets the issue code.
		/// </summary>
		[XmlAttribute("code")]
		public string Code
		{
			get { return code; }
			set { code = value; }
		}

		/// <summary>
		/// Gets or sets the reference code.
		/// </summary>
		[XmlAttribute("ref")]
		public string Reference
		{
			get { return reference; }
			set { reference = value; }
		}

		/// <summary>
		/// Gets or sets the context data. 
		/// </summary>
		[XmlElement("context")]
		public object Context
		{
			get { return context; }
			set { context = value; }
		}

		/// <summary>
		/// Gets or sets the context summary.
		/// </summary>
		[XmlAttribute("context")]
		public string ContextSummary
		{
			get { return contextSummary; }
			set { contextSummary = value; }
		}

		/// <summary>
		/// Determines if this is equal to another object.
		/// </summary>
		public override bool Equals(object obj)
		{
			Issue other = obj as Issue;
			if (other == null)
				return false;
			// Reference and ContextSummary are ignored. Context is compared with object.Equals, so
			// two context objects match only if their own Equals says so.
			return object.Equals(Number, other.Number)
				&& object.Equals(Level, other.Level)
				&& object.Equals(Summary, other.Summary)
				&& object.Equals(Context, other.Context)
				&& object.Equals(Code, other.Code);
		}
		/// <summary>
		/// Returns the hashcode.
		/// </summary>
		public override int GetHashCode()
		{
			// This stays consistent with Equals: equal issues share a Code, and when Code is null
			// they share a Summary. Changing Code or Summary while the issue sits in a hash set or
			// dictionary key makes it unfindable.
			if (Code != null)
				return Code.GetHashCode();
			if (Summary != null) return Summary.GetHashCode();
			return 0;
		}
		/// <summary>
		/// Returns a description of this issue.
		/// </summary>
		public override string ToString()
		{
			// ContextSummary is used ahead of Context. A null Code or context prints as empty, so
			// an issue with code 42 gives "(42) summary [context]" after the level.
			return string.Format("{0}: ({1}) {2} [{3}]", Level, Code, Summary, ContextSummary ?? Context);
		}
	}
}
