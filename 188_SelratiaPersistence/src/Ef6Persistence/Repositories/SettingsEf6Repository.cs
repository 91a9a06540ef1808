/*
 * Filters Settings rows by primary key, user name and settings type, and loads no navigation
 * properties. The private overload builds the filter-specific predicates and passes them to the
 * base repository's query and count methods. The synchronous variants block on the async ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class SettingsEf6Repository(IEntityRepository<Settings, Guid> entityRepository) : Ef6RepositoryBase<Settings>(entityRepository), ISettingsRepository
{
    /// <summary>
    /// The generic path builds only key predicates; user name and type are handled by the
    /// SettingsFilterSet overload.
    /// </summary>
    protected override IList<Expression<Func<Settings, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    private IList<Expression<Func<Settings, bool>>> GetPredicateExpression(SettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        var expressions = base.GetPredicateExpression(filterSet, cancellationToken);

        // Each user name adds an Or term, so a row matches if its UserName equals any listed name.
        var userNameExpression = GetCollectionExpression(filterSet.UserName,
                                                       (current, userName) =>
                                                           PredicateBuilder.Or(current, entity => entity.UserName == userName));

        // Each filter value is cast to SettingsType before comparing, so a value of 2 matches the
        // member whose underlying value is 2.
        var settingsTypeExpression = GetCollectionExpression(filterSet.SettingsType,
                                                           (current, settingsType) =>
                                                               PredicateBuilder.Or(current, entity => entity.SettingsType == (SettingsType)settingsType));

        // AttachToExpressionsAnd attaches the user-name and type groups to the key predicates.
        AttachToExpressionsAnd(ref expressions, userNameExpression, settingsTypeExpression);

        return expressions;
    }

    /// <summary>
    /// Empty array: no related entities are eagerly loaded.
    /// </summary>
    protected override Expression<Func<Settings, object>>[] GetIncludesFull()
    {
        return new Expression<Func<Settings, object>>[]
        {
        };
    }

    public async Task<IList<Settings>> GetByFilterAsync(SettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        // No context is opened here; the base overload without a context is used, and
        // GetIncludes(filterSet) chooses the includes.
        return await Repository.GetByFilterAsync<Settings>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), null, null, filterSet.MaxResults, null).ConfigureAwait(false);
    }

    public IList<Settings> GetByFilter(SettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Blocks the caller until the async query ends; exceptions arrive wrapped in
        // AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(SettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(SettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
