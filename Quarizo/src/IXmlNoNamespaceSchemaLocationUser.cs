namespace Quarizo
{
	/// <summary>
	/// Provides an interface to determine the name of an xml no namespace schema 
	/// location (that is, default namespace).
	/// </summary>
	public interface IXmlNoNamespaceSchemaLocationUser
	{
		/// <summary>
		/// Gets or sets the resource to load as a no-namespace default.
		/// </summary>
		string NoNamespaceSchemaLocation { get; set; }
	}
}
