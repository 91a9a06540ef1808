/*
 * Saves and queries ReportSettingsRelation rows through the injected entity repository. Before
 * either save overload reaches the base, each relation's ReportSettings navigation is cleared.
 * Reads build a predicate list from primary keys, record oids and table names. They merge key and
 * record oid predicates as the report settings repository does, failing when both sides come back
 * as several expressions.
 */
using System.Data.Entity.Core;
using System.Linq.Expressions;
using System.Threading;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class ReportSettingsRelationEf6Repository(IEntityRepository<ReportSettingsRelation, Guid> entityRepository)
    : Ef6RepositoryBase<ReportSettingsRelation>(entityRepository), IReportSettingsRelationRepository
{
    /// <summary>
    /// Every entity in the list is cleared before the base save, so callers see ReportSettings as
    /// null afterwards.
    /// </summary>
    public override Task<int> SaveAsync(IList<ReportSettingsRelation> entities, CancellationToken cancellationToken)
    {
        foreach (var reportSettingsRelation in entities)
        {
            PrepareForSaving(reportSettingsRelation);
        }

        return base.SaveAsync(entities, cancellationToken);
    }

    public override Task<int> SaveAsync(ReportSettingsRelation entity, CancellationToken cancellationToken)
    {
        PrepareForSaving(entity);
        return base.SaveAsync(entity, cancellationToken);
    }

    /// <summary>
    /// Nulling the reference keeps the save from carrying the referenced ReportSettings object
    /// along with the relation.
    /// </summary>
    private void PrepareForSaving(ReportSettingsRelation reportSettingsRelation)
    {
        reportSettingsRelation.ReportSettings = null;
    }

    public async Task<IList<ReportSettingsRelation>> GetByFilterAsync(ReportSettingsRelationFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<ReportSettingsRelation>(cancellationToken, GetPredicateExpression(filterSet),
            GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
    }

    /// <summary>
    /// Blocks on the async query through Task.Run and Result; errors arrive wrapped in an
    /// AggregateException.
    /// </summary>
    public IList<ReportSettingsRelation> GetByFilter(ReportSettingsRelationFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return Task
            .Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken)
            .Result;
    }

    public async Task<int> CountAsync(ReportSettingsRelationFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet)).ConfigureAwait(false);
    }

    public int Count(ReportSettingsRelationFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task
            .Run(() => CountAsync(filterSet, cancellationToken), cancellationToken)
            .Result;
    }

    protected override IList<Expression<Func<ReportSettingsRelation, bool>>> GetPredicateExpression(
        FilterSet filterSet, CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    private IList<Expression<Func<ReportSettingsRelation, bool>>> GetPredicateExpression(
        ReportSettingsRelationFilterSet reportSettingsRelationFilterSet)
    {
        // Starts from primary key predicates rather than folder predicates. Record oids here match
        // ForeignKeyOid on the relation itself, and a null RecordOids seeds a true predicate.
        var predicateExpression = GetPrimaryKeyExpressions(reportSettingsRelationFilterSet);
        var recordOidExpressions = GetSplitExpressions(
            reportSettingsRelationFilterSet.RecordOids is null
                ? PredicateBuilder.New<ReportSettingsRelation>(true)
                : PredicateBuilder.New<ReportSettingsRelation>(false), reportSettingsRelationFilterSet.RecordOids,
            (current, recordOid) =>
                current.Or(reportSettingsRelation => reportSettingsRelation.ForeignKeyOid == recordOid));
        switch (predicateExpression.Count > 1 && recordOidExpressions.Count > 1)
        {
            case true:
                throw new EntityCommandExecutionException(
                    "Combined query with both of primary keys and record oids split is not supported");
            // Example: one primary key predicate and two record oid expressions give those two
            // expressions, with the key predicate ANDed on.
            case false when recordOidExpressions.Count > 1:
                var primaryKeyExpression = predicateExpression[0];
                predicateExpression = recordOidExpressions;
                AttachToExpressionsAnd(ref predicateExpression, primaryKeyExpression);
                break;
            default:
                // Indexing [0] needs GetSplitExpressions to return at least one expression.
                AttachToExpressionsAnd(ref predicateExpression, recordOidExpressions[0]);
                break;
        }

        // Each table name ORs in a ForeignKeyTable match, and the result is then ANDed onto the
        // list.
        var tableNamesPredicate = GetCollectionExpression(
            reportSettingsRelationFilterSet.TableNames, (current, reportSettingTableName) =>
                current.Or(reportSettingsRelation => reportSettingsRelation.ForeignKeyTable == reportSettingTableName));
        AttachToExpressionsAnd(ref predicateExpression, tableNamesPredicate);
        return predicateExpression;
    }

    /// <summary>
    /// Relations declare no navigation paths for full includes.
    /// </summary>
    protected override Expression<Func<ReportSettingsRelation, object>>[] GetIncludesFull()
    {
        return [];
    }
}
