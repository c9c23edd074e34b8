/*
 * Declares contracts for objects carrying input and result specifications, and for sources of
 * address lists.
 */
using System.Collections.Generic;

namespace Quarizo.Model
{
  public interface IChainable
  {
    InputSpecification Input { get; set; }
    ResultSpecification Result { get; set; }
  }

  public interface IAddressListSource
  {
    List<string> AddressList { get; set; }
  }

}
