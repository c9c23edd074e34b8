using System;

namespace Quarizo.Model
{
    /// <summary>
    /// RequiredForCommit attribute should be used to decorate properties that
    /// can not be empty before the indicator is committed. This condition is
    /// expection if the supportType is FreeText.
    /// </summary>
    public class RequiredForCommitAttribute : Attribute
    {
        public RequiredForCommitAttribute() : base()
        { }
    }

    /// <summary>
    /// AddressToRemove is an attribute that provides part of the context mechanism
    /// for an indicator item when the enclosing attribute is one of the following
    /// IndicatorTerm:
    /// 1) containsNot
    /// 2) doesNotEqual
    /// 3) doesNotContain
    /// 4) doesNotEqualIgnoreCase
    /// 5) doesNotContainIgnoreCase
    /// 6) doesNotStartWith
    /// 7) doesNotEndWith
    /// </summary>
    public class AddressToRemoveAttribute : Attribute
    {
        public AddressToRemoveAttribute() : base()
        { }
    }
}
