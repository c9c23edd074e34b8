namespace Quarizo.Model
{
	/// <summary>
	/// The comparison level of an <see cref="Issue"/>, written as its "level" attribute.
	/// </summary>
	public enum IssueLevel
	{
		/// <summary>An error.</summary>
		Error,
		/// <summary>A warning.</summary>
		Warning,
		/// <summary>Information only.</summary>
		Info
	}
}
