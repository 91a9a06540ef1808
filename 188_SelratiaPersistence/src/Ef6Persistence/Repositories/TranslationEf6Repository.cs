/*
 * Reads and counts Translation entities through the injected entity repository. Queries can filter
 * by primary keys, translation keys and language codes. The typed GetPredicateExpression overload
 * builds these criteria; the plain FilterSet override covers primary keys only. The full include
 * set is empty. The synchronous methods run their async counterparts on the thread pool and block
 * on the result.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using ConcurrencyException = Selratia.Domain.Exceptions.ColibriDbUpdateConcurrencyException;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class TranslationEf6Repository : Ef6RepositoryBase<Translation>, ITranslationRepository
{
    public TranslationEf6Repository(IEntityRepository<Translation, Guid> entityRepository) : base(entityRepository)
    {
    }

    /// <summary>
    /// This override is chosen only when the argument's static type is FilterSet; a
    /// TranslationFilterSet argument binds to the more specific overload below.
    /// </summary>
    protected override IList<Expression<Func<Translation, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);

        return GetPrimaryKeyExpressions(filterSet);
    }

    protected IList<Expression<Func<Translation, bool>>> GetPredicateExpression(TranslationFilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);

        IList<Expression<Func<Translation, bool>>> predicateExpressions = GetPrimaryKeyExpressions(filterSet);

        // PropertyTypeIds are matched against TranslationKey, one OR term per id. Ids P1 and P2
        // give TranslationKey == P1 || TranslationKey == P2.
        Expression<Func<Translation, bool>> propertyTypesCriteriaExpression = GetCollectionExpression(filterSet.PropertyTypeIds,
            (current, propertyTypeId) => current.Or(entity => entity.TranslationKey == propertyTypeId));

        // The same OR fold runs over LanguageCodes, so a translation in any listed language
        // matches this clause.
        Expression<Func<Translation, bool>> languageCodesCriteriaExpression = GetCollectionExpression(filterSet.LanguageCodes,
            (current, languageCode) => current.Or(entity => entity.LanguageCode == languageCode));

        // Both clauses are handed over in one call, and the ref lets the helper replace the list.
        AttachToExpressionsAnd(ref predicateExpressions, propertyTypesCriteriaExpression, languageCodesCriteriaExpression);

        return predicateExpressions;
    }

    protected override Expression<Func<Translation, object>>[] GetIncludesFull()
    {
        // The array is empty, so a full-include request loads no related entities for
        // translations.
        return Array.Empty<Expression<Func<Translation, object>>>();
    }

    public async Task<IList<Translation>> GetByFilterAsync(TranslationFilterSet filterSet, CancellationToken cancellationToken)
    {
        // This passes TranslationKey as the key selector; filterSet.MaxResults is not forwarded,
        // so the result is not capped by the filter.
        return await Repository.GetByFilterAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), 
            propertyTypeTranslation => propertyTypeTranslation.TranslationKey).ConfigureAwait(false);
    }

    public IList<Translation> GetByFilter(TranslationFilterSet filterSet, CancellationToken cancellationToken)
    {
        // .Result blocks the caller until the thread-pool task ends and wraps any failure in an
        // AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(TranslationFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(TranslationFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
