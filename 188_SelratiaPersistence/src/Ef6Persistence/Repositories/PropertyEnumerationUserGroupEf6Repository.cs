/*
 * Reads and saves the links between property enumerations and user groups through an EF6 base
 * repository. Typed filter sets become key predicates plus an any-of term on enumeration ids,
 * while plain FilterSet arguments get key predicates only. Every save variant funnels into the
 * list SaveAsync, which awaits the status repository's property type cache update before calling
 * the base save.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class PropertyEnumerationUserGroupEf6Repository :
        Ef6RepositoryBase<PropertyEnumerationUserGroup>, IPropertyEnumerationUserGroupRepository
    {
        /// <summary>
        /// Used only by the list SaveAsync, which all four save members reach.
        /// </summary>
        private readonly StatusEf6Repository statusEf6Repository;

        public PropertyEnumerationUserGroupEf6Repository(
            IEntityRepository<PropertyEnumerationUserGroup, Guid> entityRepository,
            StatusEf6Repository statusEf6Repository) : base(entityRepository)
        {
            this.statusEf6Repository = statusEf6Repository;
        }

        /// <summary>
        /// Unlike the typed overload, this one calls no RemoveEmptyGuids before building the key
        /// predicates.
        /// </summary>
        protected override IList<Expression<Func<PropertyEnumerationUserGroup, bool>>> GetPredicateExpression(
            FilterSet filterSet,
            CancellationToken cancellationToken)
        {
            return GetPrimaryKeyExpressions(filterSet);
        }

        /// <summary>
        /// Empty array: this repository names no navigation properties for full eager loading.
        /// </summary>
        protected override Expression<Func<PropertyEnumerationUserGroup, object>>[] GetIncludesFull()
        {
            return new Expression<Func<PropertyEnumerationUserGroup, object>>[] { };
        }

        #region Get by filter set

        /// <summary>
        /// Chosen over the override when the argument's static type is
        /// PropertyEnumerationUserGroupFilterSet, as in GetByFilterAsync.
        /// </summary>
        private IList<Expression<Func<PropertyEnumerationUserGroup, bool>>> GetPredicateExpression(
            PropertyEnumerationUserGroupFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            RemoveEmptyGuids(filterSet);

            var expressions = GetPrimaryKeyExpressions(filterSet);

            // Each listed id adds one Or alternative, so ids A and B accept rows whose
            // PropertyEnumerationOid is A or B.
            Expression<Func<PropertyEnumerationUserGroup, bool>> propertyEnumerationOidExpression =
                this.GetCollectionExpression(
                    filterSet.PropertyEnumerationOids,
                    (current, propertyEnumerationOid) =>
                        PredicateBuilder.Or(current, entity => entity.PropertyEnumerationOid == propertyEnumerationOid));

            AttachToExpressionsAnd(ref expressions, propertyEnumerationOidExpression);

            return expressions;
        }

        /// <inheritdoc />
        public async Task<IList<PropertyEnumerationUserGroup>> GetByFilterAsync(PropertyEnumerationUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The predicate list comes from the typed overload; the last argument is a
            // PropertyEnumerationOid selector passed to the entity repository.
            var items = await Repository.GetByFilterAsync(
                  cancellationToken,
                  GetPredicateExpression(filterSet, cancellationToken),
                  GetIncludes(filterSet),
                  propertyEnumerationUserGroup => propertyEnumerationUserGroup.PropertyEnumerationOid).ConfigureAwait(false);

            return items;
        }

        /// <inheritdoc />
        public IList<PropertyEnumerationUserGroup> GetByFilter(
            PropertyEnumerationUserGroupFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Blocks on the async query; a fault surfaces through Result wrapped in an
            // AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        #endregion

        #region Save

        /// <inheritdoc />
        public override int Save(PropertyEnumerationUserGroup entity, CancellationToken cancellationToken)
        {
            // Goes through the synchronous list Save, which blocks on the list SaveAsync, rather
            // than through the single-row SaveAsync.
            return Save(new List<PropertyEnumerationUserGroup>() { entity }, cancellationToken);
        }

        public override int Save(IList<PropertyEnumerationUserGroup> entities, CancellationToken cancellationToken)
        {
            // GetAwaiter().GetResult() rethrows the original exception rather than wrapping it in
            // an AggregateException, as the Result call in GetByFilter does.
            return Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken).GetAwaiter().GetResult();
        }

        /// <inheritdoc />
        public override async Task<int> SaveAsync(PropertyEnumerationUserGroup entity, CancellationToken cancellationToken)
        {
            // One-element list so a single row takes the same cache-refresh path as a batch.
            return await SaveAsync(new List<PropertyEnumerationUserGroup>() { entity }, cancellationToken).ConfigureAwait(false);
        }

        public override async Task<int> SaveAsync(IList<PropertyEnumerationUserGroup> entities, CancellationToken cancellationToken)
        {
            // Awaited first: if it throws or is cancelled, the base save is skipped and nothing is
            // written by this call.
            await statusEf6Repository.UpdatePropertyTypeCacheAsync(cancellationToken).ConfigureAwait(false);

            return await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);
        }

        #endregion
    }
}
