/*
 * Declares the state of a virtualizable source: a title, detected capabilities held as Operation
 * flags, field, filter, order and paging settings, and a settable response start index. Record
 * count, total records, transmission completion and progress have getters only. Each of these four
 * has its own change event, and every count and the completion flag is nullable, so each can also
 * be unknown.
 */
using System;

namespace Quarizo
{
    public interface IVirtualizable
    {
        string Title { get; set; }

        Operation DetectedCapabilities { get; set; }
        FieldList Fields { get; set; }
        FilterSpecList IncludeFilter { get; set; }
        OrderSpecList Order { get; set; }
        PagingSpec Paging { get; set; }

        int? ResponseStartIndex { get; set; }
        event EventHandler ResponseRecordCountChanged;
        int? ResponseRecordCount { get; }
        event EventHandler TotalRecordsChanged;
        int? TotalRecords { get; }
        event EventHandler TransmissionCompleteChanged;
        bool? TransmissionComplete { get; }
        VirtualizationProgres Progress { get; }
        event EventHandler ProgressChanged;
    }
}
