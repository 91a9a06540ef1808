using Selratia.Biz.Datasets;
using DevExpress.Data;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selratia.Reporting.Reports;

/// <summary>
/// A list a report binds to, which names itself and its fields for the report's field list.
/// net48 has no default interface members, so each implementer answers through
/// <see cref="ReportDataSourceDisplayNames"/>.
/// </summary>
public interface IReportDataSource: IList, IDisplayNameProvider
{
}

/// <summary>
/// The display names every <see cref="IReportDataSource"/> gives.
/// </summary>
public static class ReportDataSourceDisplayNames
{
    private const string DataSourceDisplayName = "Report";
    private const string WavelengthPrefix = "Wavelength";

    /// <summary>
    /// The last accessor is the field itself, so "WavelengthX" shows as "X"
    /// and other names are unchanged; prefix match is culture-sensitive.
    /// </summary>
    public static string GetFieldDisplayName(string[] fieldAccessors)
    {
        // Assumes at least one accessor; an empty array throws.
        string fieldName = fieldAccessors[fieldAccessors.Length - 1];
        if (fieldName.StartsWith(WavelengthPrefix))
        {
            return fieldName.Substring(WavelengthPrefix.Length);
        }
        return fieldName;
    }

    public static string GetDataSourceDisplayName() => DataSourceDisplayName;
}
