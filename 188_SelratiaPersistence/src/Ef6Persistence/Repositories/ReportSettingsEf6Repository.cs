/*
 * Builds Entity Framework 6 queries for ReportSettings from a ReportSettingsFilterSet and runs
 * them through the injected entity repository, either to fetch rows or to count them. Both paths
 * use the private GetPredicateExpression. It starts from the base class folder predicates, merges
 * in record oid predicates, then adds table name and report type filters with AND. The synchronous
 * methods block on the async ones.
 */
using System.Data.Entity.Core;
using System.Linq.Expressions;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class ReportSettingsEf6Repository(IEntityRepository<ReportSettings, Guid> entityRepository)
    : Ef6RepositoryBase<ReportSettings>(entityRepository), IReportSettingsRepository
{
    /// <summary>
    /// MaxResults from the filter caps the rows returned, and the base GetIncludes picks the
    /// navigation paths to load for this filter set.
    /// </summary>
    public async Task<IList<ReportSettings>> GetByFilterAsync(ReportSettingsFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<ReportSettings>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken),
            GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
    }

    /// <summary>
    /// Task.Run keeps the awaited query off the caller's synchronization context while Result
    /// blocks until it finishes; failures surface wrapped in an AggregateException.
    /// </summary>
    public IList<ReportSettings> GetByFilter(ReportSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task
            .Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken)
            .Result;
    }

    public async Task<int> CountAsync(ReportSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
            .ConfigureAwait(false);
    }

    public int Count(ReportSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task
            .Run(() => CountAsync(filterSet, cancellationToken), cancellationToken)
            .Result;
    }

    /// <summary>
    /// A plain FilterSet gets only primary key predicates, with no folder, record, table or type
    /// filtering.
    /// </summary>
    protected override IList<Expression<Func<ReportSettings, bool>>> GetPredicateExpression(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// Each folder key ORs in a match on FolderReportSettings.FolderOid, and that expression goes
    /// to the base overload as the mandatory list.
    /// </summary>
    protected override IList<Expression<Func<ReportSettings, bool>>> GetPredicateExpressionFolderPk<T>(
        FolderPkFilterSet filterSet, bool filterSetQuickSearch, CancellationToken cancellationToken)
    {
        var folderExpression = GetCollectionExpression(filterSet.FolderPk,
            (current, folderPkQuery) => current.Or(entity =>
                entity.FolderReportSettings.Any(folderReportSettings =>
                    folderReportSettings.FolderOid == folderPkQuery)));
        var mandatoryListOfExpressions = new List<Expression<Func<ReportSettings, bool>>>
        {
            folderExpression
        };
        return GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, mandatoryListOfExpressions,
            cancellationToken);
    }

    private IList<Expression<Func<ReportSettings, bool>>> GetPredicateExpression(
        ReportSettingsFilterSet reportSettingsFilterSet, CancellationToken cancellationToken)
    {
        // With RecordOids null the seed predicate is true, so record oids do not restrict;
        // otherwise the seed is false and each oid ORs in a relation match on ForeignKeyOid.
        var predicateExpression =
            GetPredicateExpressionFolderPk<ReportSettings>(reportSettingsFilterSet, false, cancellationToken);
        // record oid predicates
        var recordOidExpressions = GetSplitExpressions(
            reportSettingsFilterSet.RecordOids is null
                ? PredicateBuilder.New<ReportSettings>(true)
                : PredicateBuilder.New<ReportSettings>(false), reportSettingsFilterSet.RecordOids, (current, recordOid) =>
                current.Or(
                    reportSetting => reportSetting.ReportSettingsRelations.Any(reportSettingsRelation =>
                        reportSettingsRelation.ForeignKeyOid == recordOid)));
        // combine search
        switch (predicateExpression.Count > 1 && recordOidExpressions.Count > 1)
        {
            // Several folder expressions and several record oid expressions at once are rejected
            // rather than combined.
            case true:
                throw new EntityCommandExecutionException(
                    "Combined query with both of primary keys and record oids split is not supported");
            // Example: one folder predicate and three record oid expressions leave the list as
            // those three, with the folder predicate attached by AND.
            case false when recordOidExpressions.Count > 1:
                var folderPkExpression = predicateExpression[0];
                predicateExpression = recordOidExpressions;
                AttachToExpressionsAnd(ref predicateExpression, folderPkExpression);
                break;
            default:
                // The record oid side is a single expression here and is ANDed onto the folder
                // list; indexing [0] needs at least one expression.
                AttachToExpressionsAnd(ref predicateExpression, recordOidExpressions[0]);
                break;
        }

        var tableNamesPredicate = GetCollectionExpression(
            reportSettingsFilterSet.TableNames, (current, reportSettingTableName) =>
                current.Or(reportSetting => reportSetting.ReportSettingsRelations.Any(reportSettingsRelation =>
                    reportSettingsRelation.ForeignKeyTable == reportSettingTableName)));

        var reportTypesPredicate = GetCollectionExpression(
            reportSettingsFilterSet.ReportTypes, (current, reportSettingTableName) =>
                current.Or(reportSetting => reportSettingsFilterSet.ReportTypes.Contains(reportSetting.ReportType)));
        
        // Rows must also pass the table name match on ReportSettingsRelations and the ReportType
        // Contains test.
        AttachToExpressionsAnd(ref predicateExpression, tableNamesPredicate, reportTypesPredicate);
        
        return predicateExpression;
    }

    /// <summary>
    /// These are the eager-load paths, including each folder link's AbstractFolder and each
    /// relation's link back to ReportSettings.
    /// </summary>
    protected override Expression<Func<ReportSettings, object>>[] GetIncludesFull()
    {
        return
        [
            reportSettings => reportSettings.FolderReportSettings,
            reportSettings => reportSettings.FolderReportSettings.Select(frs => frs.AbstractFolder),
            reportSettings => reportSettings.ReportSettingsRelations,
            reportSettings => reportSettings.ReportSettingsRelations.Select(rsr => rsr.ReportSettings)
        ];
    }
}
