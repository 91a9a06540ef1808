/*
 * Grid row fields for a report template; orientation and page size are carried as strings, and
 * ModificationDate may be null.
 */
using System;

namespace Selratia.Ui.Grid.SyncReduced
{
    public interface ISyncReducedColorQualityReportTemplate
    {
        string Name { get; set; }
        DateTime CreationDate { get; set; }
        DateTime? ModificationDate { get; set; }
        string OrientationString { get; set; }
        string PageSizeString { get; set; }
        Guid Oid { get; set; }
    }
}
