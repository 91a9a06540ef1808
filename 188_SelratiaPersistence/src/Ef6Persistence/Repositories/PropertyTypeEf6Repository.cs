/*
 * Queries and saves PropertyType entities through a shared EF6 entity repository, and builds
 * filter predicates from search sets. The public filter and count methods pass a
 * PropertyTypeFilterSet to the private GetPredicateExpression overload. That overload first builds
 * the base FilterSet conditions for primary keys and names, then adds one OR-group for each
 * property-type criterion. Every save, whether single or batch, sync or async, ends in the batch
 * SaveAsync, which awaits the status repository's property-type cache update before the base save
 * runs. The synchronous members run their async counterparts on the thread pool and block for the
 * result.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using EntityRepository = Selratia.Domain.Interfaces.Persistence.IEntityRepository<
    Selratia.Domain.DbEntities.CustomProperties.PropertyType,
    System.Guid>;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class PropertyTypeEf6Repository : Ef6RepositoryBase<PropertyType>, IPropertyTypeRepository
    {
        /// <summary>
        /// Status repository whose property-type cache update is awaited at the start of every
        /// batch save.
        /// </summary>
        private readonly StatusEf6Repository statusEf6Repository;

        public PropertyTypeEf6Repository(EntityRepository entityRepository, StatusEf6Repository statusEf6Repository) : base(entityRepository)
        {
            this.statusEf6Repository = statusEf6Repository;
        }

        /// <summary>
        /// When a full include set is requested, only the PropertyEnumeration navigation is
        /// eager-loaded.
        /// </summary>
        protected override Expression<Func<PropertyType, object>>[] GetIncludesFull()
        {
            return new Expression<Func<PropertyType, object>>[]
            {
                pt => pt.PropertyEnumeration
            };
        }

        protected override IList<Expression<Func<PropertyType, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // Empty GUIDs are removed from the filter set before the primary-key conditions are
            // read from it.
            RemoveEmptyGuids(filterSet);

            var whereExpressions = GetPrimaryKeyExpressions(filterSet);

            // A null Names collection adds no condition. An empty but non-null one still continues
            // and yields a predicate that stays false.
            if (filterSet.Names == null)
                return whereExpressions;

            //Name field wont be used as search parameter. Instead, the restriction would be by PropertyTypeId with all the levels
            Expression<Func<PropertyType, bool>> nameExpression = PredicateBuilder.New<PropertyType>(false);
            // Each name value is ORed onto the false seed as a PropertyTypeId equality. For
            // example, names {a, b} give false OR Id==a OR Id==b, which matches either one. With
            // no values the seed stays false and no row matches.
            nameExpression = filterSet.Names.Aggregate(
                nameExpression,
                (current, propertyTypeIdQuery) => current.Or(entity => entity.PropertyTypeId == propertyTypeIdQuery));


            AttachToExpressionsAnd(ref whereExpressions, nameExpression);

            return whereExpressions;
        }

        /// <summary>
        /// This overload is chosen for PropertyTypeFilterSet arguments. It calls the FilterSet
        /// override through the cast, so the key and name conditions come first in the list.
        /// </summary>
        private IList<Expression<Func<PropertyType, bool>>> GetPredicateExpression(PropertyTypeFilterSet filterSet, CancellationToken cancellationToken)
        {
            IList<Expression<Func<PropertyType, bool>>> whereExpressions = GetPredicateExpression((FilterSet)filterSet, cancellationToken);


            // Each criterion collection becomes its own OR-group over its values. For example,
            // TableNames {"a","b"} matches rows whose TableName contains either string as a
            // substring.
            Expression<Func<PropertyType, bool>> propertyTypeIdExpression = GetCollectionExpression(filterSet.PropertyTypeIds, (current, propertyTypeIdValue) =>
                    current.Or(propertyType => propertyType.PropertyTypeId == propertyTypeIdValue));

            Expression<Func<PropertyType, bool>> tableNamesExpression = GetCollectionExpression(filterSet.TableNames, (current, propertyTypeTableName) =>
                    current.Or(propertyType => propertyType.TableName.Contains(propertyTypeTableName)));

            Expression<Func<PropertyType, bool>> isPrivateExpression = GetCollectionExpression(filterSet.PrivateProperties, (current, propertyTypePrivate) =>
                   current.Or(propertyType => propertyType.Private == propertyTypePrivate.Value));


            Expression<Func<PropertyType, bool>> MandatoryExpression = GetCollectionExpression(filterSet.MandatoryProperties, (current, propertyTypeMandatory) =>
                current.Or(propertyType => propertyType.Mandatory == propertyTypeMandatory.Value));


            Expression<Func<PropertyType, bool>> dataTypesExpression = GetCollectionExpression(filterSet.PropertyDataTypes, (current, propertyTypeDataType) =>
                   current.Or(propertyType => propertyType.DataType == propertyTypeDataType));

            // The groups are then joined with AND. A row must meet every supplied criterion, and
            // any one value within each group is enough.
            AttachToExpressionsAnd(
                ref whereExpressions,
                propertyTypeIdExpression,
                tableNamesExpression,
                isPrivateExpression,
                MandatoryExpression,
                dataTypesExpression);

            return whereExpressions;
        }
        public async Task<IList<PropertyType>> GetByFilterAsync(PropertyTypeFilterSet filterSet, CancellationToken cancellationToken)
        {
            // MaxResults caps the number of rows returned, and the other paging and ordering
            // arguments are left at their defaults.
            return await Repository.GetByFilterAsync<Property>(cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken),
                GetIncludes(filterSet), default, default, filterSet.MaxResults, default).ConfigureAwait(false);
        }

        public IList<PropertyType> GetByFilter(PropertyTypeFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The async query runs on the thread pool and Result blocks until it finishes. Any
            // failure surfaces wrapped in an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(PropertyTypeFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Counting uses the same predicates as the filter query, but with no includes and no
            // result cap.
            return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }


        public int Count(PropertyTypeFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public override int Save(IList<PropertyType> propertyTypes, CancellationToken cancellationToken)
        {
            return Task.Run(() => SaveAsync(propertyTypes, cancellationToken), cancellationToken).Result;
        }

        public override int Save(PropertyType propertyType, CancellationToken cancellationToken)
        {
            return Task.Run(() => SaveAsync(propertyType, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// A single entity is wrapped in a one-item list so it goes through the batch path,
        /// including its cache update.
        /// </summary>
        public override async Task<int> SaveAsync(PropertyType propertyType, CancellationToken cancellationToken)
        {
            return await SaveAsync(new List<PropertyType>() { propertyType }, cancellationToken).ConfigureAwait(false);
        }

        public override async Task<int> SaveAsync(IList<PropertyType> propertyTypes, CancellationToken cancellationToken)
        {
            // The cache update is awaited before the base save, so if it throws, none of the
            // entities are saved.
            await statusEf6Repository.UpdatePropertyTypeCacheAsync(cancellationToken).ConfigureAwait(false);
            return await base.SaveAsync(propertyTypes, cancellationToken);
        }
    }
}
