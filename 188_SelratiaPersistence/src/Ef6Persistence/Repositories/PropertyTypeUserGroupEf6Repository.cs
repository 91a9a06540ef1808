/*
 * Queries and saves PropertyTypeUserGroup entities through EF6, filtering them by primary keys and
 * property-type OIDs. The private GetPredicateExpression overload turns a
 * PropertyTypeUserGroupFilterSet into a predicate list, and results come back ordered by
 * PropertyTypeOid. Every save overload leads into the batch SaveAsync. That method awaits the
 * status repository's property-type cache update before handing off to the base save.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using EntityRepository = Selratia.Domain.Interfaces.Persistence.IEntityRepository<
    Selratia.Domain.DbEntities.CustomProperties.PropertyTypeUserGroup,
    System.Guid>;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class PropertyTypeUserGroupEf6Repository : Ef6RepositoryBase<PropertyTypeUserGroup>, IPropertyTypeUserGroupRepository
    {
        /// <summary>
        /// Status repository whose cache update runs before every batch save.
        /// </summary>
        private readonly StatusEf6Repository statusEf6Repository;

        public PropertyTypeUserGroupEf6Repository(EntityRepository entityRepository, StatusEf6Repository statusEf6Repository) : base(entityRepository)
        {
            this.statusEf6Repository = statusEf6Repository;
        }

        /// <summary>
        /// When a plain FilterSet is passed, only the primary-key conditions are applied, with no
        /// OID filtering.
        /// </summary>
        protected override IList<Expression<Func<PropertyTypeUserGroup, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyExpressions(filterSet);
        }

        protected override Expression<Func<PropertyTypeUserGroup, object>>[] GetIncludesFull()
        {
            //No dependant/includeable entities 
            return new Expression<Func<PropertyTypeUserGroup, object>>[] { };
        }

        /// <summary>
        /// Unlike the FilterSet override, this overload removes empty GUIDs before it reads the
        /// primary-key conditions.
        /// </summary>
        private IList<Expression<Func<PropertyTypeUserGroup, bool>>> GetPredicateExpression(PropertyTypeUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            RemoveEmptyGuids(filterSet);

            var whereExpressions = GetPrimaryKeyExpressions(filterSet);

            // PropertyTypeOids values are ORed together, so {x, y} matches rows whose
            // PropertyTypeOid is x or y. That group is then ANDed with the key conditions.
            Expression<Func<PropertyTypeUserGroup, bool>> propertyTypeOidExpression = GetCollectionExpression(filterSet.PropertyTypeOids, (current, propertyTypeOid) =>
                current.Or(entity => entity.PropertyTypeOid == propertyTypeOid));

            AttachToExpressionsAnd(ref whereExpressions, propertyTypeOidExpression);

            return whereExpressions;
        }

        public async Task<IList<PropertyTypeUserGroup>> GetByFilterAsync(PropertyTypeUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Results are ordered by PropertyTypeOid, and no result cap is passed here, so every
            // matching row is returned.
            return await Repository.GetByFilterAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken),
                GetIncludes(filterSet),
                orderBy: propertyTypeUserGroup => propertyTypeUserGroup.PropertyTypeOid).ConfigureAwait(false);
        }

        public IList<PropertyTypeUserGroup> GetByFilter(PropertyTypeUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public override int Save(PropertyTypeUserGroup entity, CancellationToken cancellationToken)
        {
            // The sync single save wraps the entity in a list and goes through the sync batch
            // save.
            return Save(new List<PropertyTypeUserGroup>() { entity }, cancellationToken);
        }

        public override int Save(IList<PropertyTypeUserGroup> entities, CancellationToken cancellationToken)
        {
            // GetAwaiter().GetResult() blocks just as Result does, but it rethrows the original
            // exception instead of an AggregateException.
            return Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken).GetAwaiter().GetResult();
        }

        public override async Task<int> SaveAsync(PropertyTypeUserGroup entity, CancellationToken cancellationToken)
        {
            return await SaveAsync(new List<PropertyTypeUserGroup>() { entity }, cancellationToken).ConfigureAwait(false);
        }

        public override async Task<int> SaveAsync(IList<PropertyTypeUserGroup> entities, CancellationToken cancellationToken)
        {
            // If the cache update throws, the save stops here before any entity is handed to the
            // base save.
            await statusEf6Repository.UpdatePropertyTypeCacheAsync(cancellationToken).ConfigureAwait(false);
            return await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);
        }
    }
}
