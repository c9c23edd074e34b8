using System.Xml.Serialization;

namespace Quarizo.Apollo
{
  /// <summary>
  /// Provide uniform access to row ids within an apollo item list.  This allows for uniform
  /// row processing where identities need to be managed and accounted for.
  /// </summary>
  public interface IRow
  {
    /// <summary>
    /// Read-only, so row identity cannot be reassigned through this interface.
    /// </summary>
    string RowId { get; }
  }
}
