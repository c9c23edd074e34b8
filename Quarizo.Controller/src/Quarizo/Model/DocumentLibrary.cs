using System.IO;

namespace Quarizo.Model
{
    /// <summary>
    /// Library that shortcuts the addition of new documents to system owned containers
    /// </summary>
    public class DocumentLibrary : Library<DocumentContainer>
    {
        /// <summary>
        /// Adds the specified document.
        /// </summary>
        /// <param name="dn">The dn.</param>
        /// <returns></returns>
        public Document Add(string dn)
        {
            // Creates and commits at once; the new document has no content.
            Document title = this.Create(dn, null);
            title.Commit();

            return title;
        }

        /// <summary>
        /// Adds a document with the specified name and content.
        /// </summary>
        /// <param name="dn">The dn.</param>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        public Document Add(string dn, Content content)
        {
            Document title = this.Create(dn, content);
            title.Commit();

            return title;
        }

        /// <summary>
        /// Builds the document in the default container marked as new, without committing it, so
        /// callers can set more before commit.
        /// </summary>
        public Document Create(string dn, Content content)
        {
            Document title = (Document)this.DefaultContainer.Create();
            title.Name = dn;
            title.Content = content;
            title.SetCollaborationState(CollaborationState.New);

            return title;
        }
    }
}
