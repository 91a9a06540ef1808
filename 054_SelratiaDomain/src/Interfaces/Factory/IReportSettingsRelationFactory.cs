/*
 * Produces ReportSettingsRelation entities. The three generic CreateOrUpdate overloads identify
 * the settings by Oid, by ReportSettings entity or by an existing relation. Each also takes a
 * record that is both a ModelBase and an IHasReportSettingsRelation, plus a table name, and
 * returns nothing.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Factory;

public interface IReportSettingsRelationFactory : IEntityFactoryBase<ReportSettingsRelation>
{
    void CreateOrUpdate<TEntity>(
        Guid reportSettingsOid,
        TEntity record,
        string tableName)
        where TEntity : ModelBase, IHasReportSettingsRelation;

    void CreateOrUpdate<TEntity>(
        ReportSettings reportSettings,
        TEntity record,
        string tableName)
        where TEntity : ModelBase, IHasReportSettingsRelation;

    void CreateOrUpdate<TEntity>(
        ReportSettingsRelation reportSettingsRelation,
        TEntity record,
        string tableName)
        where TEntity : ModelBase, IHasReportSettingsRelation;

    /// <summary>
    /// Returns a bare relation, without the settings and record arguments that the CreateOrUpdate
    /// overloads take.
    /// </summary>
    ReportSettingsRelation CreateReportSettingsRelation();
}
