/*
 * Declares one settable list of Document objects named InputDocuments.
 */
using System.Collections.Generic;

namespace Quarizo.Model
{
    public interface IInputDocumentListUser
    {
        List<Document> InputDocuments { get; set; }
    }
}
