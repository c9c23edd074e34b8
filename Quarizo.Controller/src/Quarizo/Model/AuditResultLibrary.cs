/*
 * A library of audit-result containers that adds no members.
 */
using Quarizo.Model;

namespace Quarizo.Model
{
    public class AuditResultLibrary : Library<AuditResultContainer>
    {
    }
}
