using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for ReportSettings.
/// </summary>
public class ReportSettingsFilterSet : FolderPkFilterSet
{
    /// <summary>
    /// Record PKs.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReOi")]
    public HashSet<Guid>? RecordOids { get => recordOids; set => recordOids = value; }

    /// <summary>
    /// ReportSettings TableName.
    /// </summary>
    [ModelProperty(PropertyAlias = "TaNa")]
    public HashSet<string>? TableNames { get => tableNames; set => tableNames = value; }

    /// <summary>
    /// The Report types.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReTy")]
    public HashSet<ReportTypeEnum>? ReportTypes { get => reportTypes; set => reportTypes = value; }

    ///<inheritdoc/>
    public ReportSettingsFilterSet(){}
    
    ///<inheritdoc/>
    public ReportSettingsFilterSet(Guid id) : base(id){}
    
    ///<inheritdoc/>
    public ReportSettingsFilterSet(IEnumerable<Guid> reportSettingsOids) : base(reportSettingsOids){}

    /// <summary>
    /// The three criteria stay null until their Add methods or setters run, separating "not
    /// filtered" from "empty filter".
    /// </summary>
    private HashSet<Guid>? recordOids;
    private HashSet<string>? tableNames;
    private HashSet<ReportTypeEnum>? reportTypes;

    /// <summary>
    /// Logic to add a ReportTypes.
    /// </summary>
    /// <param name="reportType"></param>
    public void AddReportTypes(ReportTypeEnum reportType)
    {
        if (reportTypes == null)
        {
            // The collection expression creates an empty HashSet<ReportTypeEnum>.
            reportTypes = [];
        }

        reportTypes.Add(reportType);
    }

    /// <summary>
    /// Logic to add a ReportTypes.
    /// </summary>
    /// <param name="reportTypeCollection"></param>
    public void AddReportTypes(IEnumerable<ReportTypeEnum> reportTypeCollection)
    {
        if (reportTypes == null)
        {
            reportTypes = [];
        }

        // A null collection makes UnionWith throw; repeated report types are stored once.
        reportTypes.UnionWith(reportTypeCollection);
    }

    /// <summary>
    /// Logic to add a RecordOids.
    /// </summary>
    /// <param name="recordOid"></param>
    public void AddRecordOids(Guid recordOid)
    {
        if (recordOids == null)
        {
            recordOids = new HashSet<Guid>();
        }

        // Repeated record oids are kept once.
        recordOids.Add(recordOid);
    }

    /// <summary>
    /// Logic to add a RecordOids.
    /// </summary>
    /// <param name="oids"></param>
    public void AddRecordOids(IEnumerable<Guid> oids)
    {
        if (recordOids == null)
        {
            recordOids = new HashSet<Guid>();
        }

        // UnionWith throws on a null sequence.
        recordOids.UnionWith(oids);
    }

    /// <summary>
    /// Logic to add a TableNames.
    /// </summary>
    /// <param name="tableName"></param>
    public void AddTableNames(string tableName)
    {
        if (tableNames == null)
        {
            // String comparison is case-sensitive with the default comparer, so names differing
            // only in case are both kept.
            tableNames = [];
        }

        tableNames.Add(tableName);
    }
}
