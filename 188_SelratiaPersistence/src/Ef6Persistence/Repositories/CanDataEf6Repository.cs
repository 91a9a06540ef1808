/*
 * Reads CanData entities by turning filter sets into lists of LINQ predicates and passing them,
 * with includes and a result limit, to the entity repository. A CanDataFilterSet yields
 * folder-key, name and colorant-set-key conditions. Within one kind, values are combined with Or
 * through LinqKit. The kinds are then joined by And. Unless the filter excludes them, custom
 * properties are then loaded onto the results through the injected service. GetByFilter is a
 * blocking wrapper over the async path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using LinqKit;

#pragma warning disable IDE0130
namespace Selratia.Persistence.Ef6Persistence.Repositories
#pragma warning restore IDE0130
{
    public class CanDataEf6Repository : Ef6RepositoryBase<CanData>, ICanDataRepository
    {
        /// <summary>
        /// Used in two places: it is exposed to the base through the CustomPropertyService
        /// override, and GetByFilterAsync calls it directly.
        /// </summary>
        private readonly ICustomPropertyService customPropertyService;

        public CanDataEf6Repository(IEntityRepository<CanData, Guid> entityRepository, ICustomPropertyService customPropertyService) 
            : base(entityRepository)
        {
            this.customPropertyService = customPropertyService;
        }

        protected override ICustomPropertyService CustomPropertyService => customPropertyService;

        /// <summary>
        /// A plain filter set can only match primary keys.
        /// </summary>
        protected override IList<Expression<Func<CanData, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyExpressions(filterSet);
        }

        protected override IList<Expression<Func<CanData, bool>>> GetPredicateExpressionFolderPk<T>(FolderPkFilterSet filterSet, bool filterSetQuickSearch, CancellationToken cancellationToken)
            where T : class
        {
            // Each folder key adds an Or branch to the running expression. For keys A and B, an
            // entity matches when any of its FolderCanData links has FolderOid A or FolderOid B.
            var folderPkExpression = GetCollectionExpression(filterSet.FolderPk,
                (current, folderPkQuery) => current.Or(entity => entity.FolderCanData.Any(folderCanData => folderCanData.FolderOid == folderPkQuery)));

            var expressions = new List<Expression<Func<CanData, bool>>> { folderPkExpression };

            // The folder condition goes to the base overload as an extra expression, and that
            // overload builds the rest of the folder-key predicate list.
            return GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, expressions, cancellationToken);
        }

        /// <summary>
        /// Quick search is passed as false, so only the folder-key conditions start the list. Names
        /// and colorant set keys are then added as further groups.
        /// </summary>
        private IList<Expression<Func<CanData, bool>>> GetPredicateExpression(CanDataFilterSet canDataFilterSet, CancellationToken cancellationToken)
        {
            var expressions = GetPredicateExpressionFolderPk<CanData>(canDataFilterSet, false, cancellationToken);
            var nameExpression = GetCollectionExpression(canDataFilterSet.Names,
                (current, name) => current.Or(entity => entity.Name == name));

            var colorantSetKeyExpression = GetCollectionExpression(canDataFilterSet.ColorantSetKeys,
                (current, colorantSetQuery) => current.Or(td => td.ColorantSetOid == colorantSetQuery));

            // Passed by ref so the helper may replace the list itself, not only add to it. Both
            // groups are joined to the existing conditions with And.
            AttachToExpressionsAnd(ref expressions, nameExpression, colorantSetKeyExpression);

            return expressions;
        }


        /// <summary>
        /// Loads the folder links and the binder links. The third path goes through each binder
        /// link to its Binder.
        /// </summary>
        protected override Expression<Func<CanData, object>>[] GetIncludesFull()
        {
            return new Expression<Func<CanData, object>>[]
            {
                r => r.FolderCanData,
                cb => cb.CanDataBinder,
                cb => cb.CanDataBinder.Select(cdb => cdb.Binder),
            };
        }

        public async Task<IList<CanData>> GetByFilterAsync(CanDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Custom properties are loaded by default. ExcludeCustomProperties skips the second
            // step.
            if (!filterSet.ExcludeCustomProperties)
            {
                var nonCustomPropertiesList = await Repository.GetByFilterAsync<CanData>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);

                // The results are copied with ToList and handed to the service.
                // ExcludePrivateCustomProperties decides whether private properties are left out.
                return await customPropertyService.LoadCustomPropertiesAsync(nonCustomPropertiesList.ToList(),
                    filterSet.ExcludePrivateCustomProperties,
                    cancellationToken).ConfigureAwait(false);
            }
            
            return await Repository.GetByFilterAsync<CanData>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
        }
        public IList<CanData> GetByFilter(CanDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Runs the async method on the thread pool and blocks on Result. A failure therefore
            // reaches the caller wrapped in an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
