/*
 * Wraps a list as a BindingList that also implements IReportDataSource, so reports can bind to it
 * and get field and source display names from ReportDataSourceDisplayNames.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Reporting.Reports;

/// <inheritdoc/>
/// <summary>
/// Data-Wrapper (List -> BindingList)
/// </summary>
public class BindingListDataSource<T> : BindingList<T>, IReportDataSource
{
    internal BindingListDataSource() { }

    public BindingListDataSource(IList<T> list)
        : base(list)
    {
    }

    string DevExpress.Data.IDisplayNameProvider.GetFieldDisplayName(string[] fieldAccessors) => ReportDataSourceDisplayNames.GetFieldDisplayName(fieldAccessors);

    string DevExpress.Data.IDisplayNameProvider.GetDataSourceDisplayName() => ReportDataSourceDisplayNames.GetDataSourceDisplayName();
}
