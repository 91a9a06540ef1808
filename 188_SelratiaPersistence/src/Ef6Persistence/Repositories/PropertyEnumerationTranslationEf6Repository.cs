/*
 * Reads, counts and saves property enumeration translation rows through an EF6 base repository. It
 * turns a typed filter set into a list of predicate expressions: first the key predicates from the
 * base class, then one any-of term for enumeration ids and one for language codes. The synchronous
 * members block on their async counterparts through Task.Run. Every save ends in the list
 * SaveAsync, which awaits the status repository's property type cache update before handing the
 * rows to the base save.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class PropertyEnumerationTranslationEf6Repository : Ef6RepositoryBase<PropertyEnumerationTranslation>, IPropertyEnumerationTranslationRepository
    {
        /// <summary>
        /// Used only by the list SaveAsync, which every save member reaches, to refresh the
        /// property type cache before writing.
        /// </summary>
        private readonly StatusEf6Repository statusEf6Repository;

        public PropertyEnumerationTranslationEf6Repository(
                    IEntityRepository<PropertyEnumerationTranslation, Guid> entityRepository,
                    StatusEf6Repository statusEf6Repository)
                    : base(entityRepository)
        {
            this.statusEf6Repository = statusEf6Repository;
        }

        /// <summary>
        /// Used for arguments typed as a plain FilterSet: empty Guids are stripped and only key
        /// predicates come back, with no enumeration id or language code terms.
        /// </summary>
        protected override IList<Expression<Func<PropertyEnumerationTranslation, bool>>> GetPredicateExpression(
            FilterSet filterSet,
            CancellationToken cancellationToken)
        {
            RemoveEmptyGuids(filterSet);

            return GetPrimaryKeyExpressions(filterSet);
        }

        /// <summary>
        /// Overload resolution picks this private method over the override whenever the argument's
        /// static type is PropertyEnumerationTranslationFilterSet, as in GetByFilterAsync and
        /// CountAsync, so the extra criteria apply only on those paths.
        /// </summary>
        private IList<Expression<Func<PropertyEnumerationTranslation, bool>>> GetPredicateExpression(
            PropertyEnumerationTranslationFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            RemoveEmptyGuids(filterSet);

            var expressions = GetPrimaryKeyExpressions(filterSet);

            // Each id in PropertyEnumerationOids is folded in with PredicateBuilder.Or, so a row
            // matches if its PropertyEnumerationOid equals any listed id; ids A and B give a term
            // accepting A or B.
            Expression<Func<PropertyEnumerationTranslation, bool>> propertyEnumerationOidExpression =
                this.GetCollectionExpression(
                    filterSet.PropertyEnumerationOids,
                    (current, propertyEnumerationOid) =>
                        PredicateBuilder.Or(current, entity => entity.PropertyEnumerationOid == propertyEnumerationOid));

            // Built the same way as the id term: codes "en" and "de" give one term that accepts
            // either code.
            Expression<Func<PropertyEnumerationTranslation, bool>> languageCodeExpression =
                this.GetCollectionExpression(
                    filterSet.LanguageCodes,
                    (current, languageCode) =>
                        PredicateBuilder.Or(current, entity => entity.LanguageCode == languageCode));

            // Both collection terms are attached to the list that already holds the key
            // predicates; ref lets the helper reassign that list.
            AttachToExpressionsAnd(ref expressions, propertyEnumerationOidExpression);
            AttachToExpressionsAnd(ref expressions, languageCodeExpression);

            return expressions;
        }

        /// <summary>
        /// Returns an empty array, so this repository names no navigation properties for full eager
        /// loading.
        /// </summary>
        protected override Expression<Func<PropertyEnumerationTranslation, object>>[] GetIncludesFull()
        {
            return new Expression<Func<PropertyEnumerationTranslation, object>>[] { };
        }

        #region Get by filter set

        /// <inheritdoc />
        public async Task<IList<PropertyEnumerationTranslation>> GetByFilterAsync(PropertyEnumerationTranslationFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The predicate list comes from the typed overload; the last argument is a
            // PropertyEnumerationOid selector handed to the entity repository.
            var items = await Repository.GetByFilterAsync(
                  cancellationToken,
                  GetPredicateExpression(filterSet, cancellationToken),
                  GetIncludes(filterSet),
                  propertyEnumerationTranslation => propertyEnumerationTranslation.PropertyEnumerationOid).ConfigureAwait(false);

            return items;
        }

        /// <inheritdoc />
        public IList<PropertyEnumerationTranslation> GetByFilter(
            PropertyEnumerationTranslationFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Blocks the calling thread until the async query finishes; a fault surfaces through
            // Result wrapped in an AggregateException, and a token that is already cancelled keeps
            // the task from starting.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <inheritdoc />
        public async Task<int> CountAsync(PropertyEnumerationTranslationFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.CountAsync(
                                    cancellationToken,
                                    GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public int Count(
            PropertyEnumerationTranslationFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Same blocking pattern as GetByFilter, applied to the count query.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        #endregion

        #region Save

        /// <inheritdoc />
        public override int Save(PropertyEnumerationTranslation entity, CancellationToken cancellationToken)
        {
            return Task.Run(() => SaveAsync(entity, cancellationToken), cancellationToken).Result;
        }

        /// <inheritdoc />
        public override int Save(IList<PropertyEnumerationTranslation> entities, CancellationToken cancellationToken)
        {
            return Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken).Result;
        }

        /// <inheritdoc />
        public override async Task<int> SaveAsync(PropertyEnumerationTranslation entity, CancellationToken cancellationToken)
        {
            // Wraps the single row in a one-element list so it takes the same cache-refresh path
            // as a batch.
            return await SaveAsync(new List<PropertyEnumerationTranslation>() { entity }, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public override async Task<int> SaveAsync(IList<PropertyEnumerationTranslation> entities, CancellationToken cancellationToken)
        {
            // Awaited first: if the cache update throws or is cancelled, base.SaveAsync is never
            // reached and this call saves nothing.
            await statusEf6Repository.UpdatePropertyTypeCacheAsync(cancellationToken).ConfigureAwait(false);

            return await base.SaveAsync(entities, cancellationToken);
        }

        #endregion
    }
}
