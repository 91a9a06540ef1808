using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for ReportSettingsRelation.
/// </summary>
public class ReportSettingsRelationFilterSet : FilterSet
{
    /// <summary>
    /// Record PKs.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReOi")]
    public HashSet<Guid>? RecordOids { get => recordOids; set => recordOids = value; }

    /// <summary>
    /// ReportSettingsRelation TableName.
    /// </summary>
    [ModelProperty(PropertyAlias = "TaNa")]
    public HashSet<string>? TableNames { get => tableNames; set => tableNames = value; }

    ///<inheritdoc/>
    public ReportSettingsRelationFilterSet(){}
    
    ///<inheritdoc/>
    public ReportSettingsRelationFilterSet(Guid id) : base(id){}
    
    ///<inheritdoc/>
    public ReportSettingsRelationFilterSet(IEnumerable<Guid> reportSettingsOids) : base(reportSettingsOids){}

    /// <summary>
    /// Both criteria are null until first added to or assigned, meaning they are not applied.
    /// </summary>
    private HashSet<Guid>? recordOids;
    private HashSet<string>? tableNames;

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

        // An oid already present is ignored.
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

        // Throws if oids is null; duplicates are merged.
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
            // The collection expression creates an empty HashSet<string> using the default
            // case-sensitive comparer.
            tableNames = [];
        }

        tableNames.Add(tableName);
    }
}
