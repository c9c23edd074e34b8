using System;
using System.Collections;
using System.Collections.Generic;
using Quarizo.Model;
using Quarizo.Web;

namespace Quarizo
{
    /// <summary>
    /// A view is a container of sorts where hrefs serve as the underlying store for membership.
    /// A view provides a number of views of its membership.
    /// </summary>
    public interface IResourceContainerView : IResourceContainer, IQueryByAddress
    {
        /// <summary>
        /// Setting the query is signalled through QueryChanged.
        /// </summary>
        MirUriQueryBuilder Query { get; set; }

        event EventHandler QueryChanged;

        /// <summary>
        /// Changes to this value are signalled through VirtualizationInfoChanged.
        /// </summary>
        VirtualizationInfo VirtualizationInfo { get; set; }

        event EventHandler VirtualizationInfoChanged;

        /// <summary>
        /// Finds all immediate children whose dn match a given value.
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        IEnumerable<NamedResource> FindByDistinguishedName( string dn );
    }
}
