/*
 * Declares contracts for items with an id and generation time, and for lists carrying schema and
 * generator metadata.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo.Apollo
{
  public interface IItem
  {
    string ItemId { get; set; }
    DateTime ItemGenerated { get; set; }
  }

  /// <summary>
  /// Extends the non-generic IList, so elements are untyped objects.
  /// </summary>
  public interface IItemList : System.Collections.IList
  {
    string ItemSchemaLocation { get; set; }
    string Generator { get; set; }
    string GeneratorVersion { get; set; }
  }


}
