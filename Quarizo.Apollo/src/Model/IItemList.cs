namespace Quarizo.Model
{
  /// <summary>
  /// Same name as Quarizo.Apollo.IItemList but unrelated; this one is not a list.
  /// </summary>
  public interface IItemList
  {
    string Address { get; set; }
    string Generator { get; set; }
    string GeneratorVersion { get; set; }
    string ItemSchemaLocation { get; set; }
  }

}
