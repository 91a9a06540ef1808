using Selratia.Biz.Datasets;
using DevExpress.Data;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selratia.Reporting.Reports;

public interface IReportDataSource: IList, IDisplayNameProvider
{
    private const string DataSourceDisplayName = "Report";
    private const string WavelengthPrefix = "Wavelength";

    /// <summary>
    /// Default implementation: the last accessor is the field itself, so "WavelengthX" shows as "X"
    /// and other names are unchanged; prefix match is culture-sensitive.
    /// </summary>
    string IDisplayNameProvider.GetFieldDisplayName(string[] fieldAccessors)
    {
        // Assumes at least one accessor; an empty array throws.
        string fieldName = fieldAccessors[fieldAccessors.Length - 1];
        if (fieldName.StartsWith(WavelengthPrefix))
        {
            return fieldName.Substring(WavelengthPrefix.Length);
        }
        return fieldName;
    }

    string IDisplayNameProvider.GetDataSourceDisplayName() => DataSourceDisplayName;
}
