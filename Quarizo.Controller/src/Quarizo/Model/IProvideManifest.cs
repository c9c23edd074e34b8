namespace Quarizo.Model
{
    /// <summary>
    /// Used so DataBinder can set the document for editing indirectly&#8212;used for edit caching
    /// </summary>
    public interface IProvideManifest
    {
        /// <summary>
        /// Document kept for editing so the original stays unchanged until saved.
        /// </summary>
        Document Manifest { get; set; }
    }
}
