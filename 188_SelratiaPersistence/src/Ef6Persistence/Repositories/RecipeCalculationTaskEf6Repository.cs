/*
 * Queries recipe calculation tasks through an injected entity repository by turning filter sets
 * into lists of predicate expressions and include paths. The plain FilterSet path narrows by
 * primary key and name after RemoveEmptyGuids has run. The ColibriTaskFilterSet path adds OR
 * groups for status, task type, user and issuer, and these are joined by AND with the key and name
 * predicates. Both paths pass TimeStarted to the repository as the ordering key, and only the
 * extended one forwards MaxResults. The synchronous methods wrap the async ones and block on the
 * result.
 */
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.TaskType;
using Selratia.Domain.DbEntities;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class RecipeCalculationTaskEf6Repository : Ef6RepositoryBase<RecipeCalculationTask>, IRecipeCalculationTaskRepository
    {
        public RecipeCalculationTaskEf6Repository(IEntityRepository<RecipeCalculationTask,Guid> entityRepository) : base( entityRepository)
        {
        }

        #region Read
        public override async Task<IList<RecipeCalculationTask>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
        {            
            return await Repository.GetByFilterAsync( cancellationToken,
                                                      GetPredicateExpression(filterSet, cancellationToken),
                                                      GetIncludes(filterSet), t=>t.TimeStarted)
                                                     .ConfigureAwait(false);
        }

        public async Task<IList<RecipeCalculationTask>> GetByFilterAsync(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Unlike the FilterSet overload, this one also forwards null and filterSet.MaxResults
            // after the TimeStarted key selector.
            return await Repository.GetByFilterAsync( cancellationToken,
                                                      GetPredicateExpression(filterSet, cancellationToken),
                                                      GetIncludes(filterSet), t=>t.TimeStarted, null, filterSet.MaxResults)
                                                     .ConfigureAwait(false);
        }

        public IList<RecipeCalculationTask> GetByFilter(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Task.Run starts the async call on the thread pool, so blocking on Result does not
            // wait on the caller's synchronization context. Failures and cancellation surface as
            // an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
                
        protected override IList<Expression<Func<RecipeCalculationTask, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // RemoveEmptyGuids runs first, so the key and name expressions are built from the
            // filter set after it has been changed.
            RemoveEmptyGuids(filterSet);
            return GetPrimaryKeyAndNameExpressions<RecipeCalculationTask>(filterSet);
        }

        private IList<Expression<Func<RecipeCalculationTask, bool>>> GetPredicateExpression(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken)
        {            
            // The cast makes overload resolution pick the protected FilterSet override. Without
            // it, a ColibriTaskFilterSet argument would bind to this private method again and
            // recurse without end.
            IList<Expression<Func<RecipeCalculationTask, bool>>> predicateExpressions = GetPredicateExpression((FilterSet)filterSet, cancellationToken);

            // Statuses are compared as ints, so the entity's enum and the filter's enum need not
            // be the same type. Within each group, a task passes if it matches any one listed
            // value.
            var statusExpression = GetCollectionExpression(filterSet.Status, (current, status) =>
                PredicateBuilder.Or(current, entity => (int)entity.Status == (int)status));
                                    
            var typeExpression = GetCollectionExpression(filterSet.TaskTypes, (current, type) =>
                PredicateBuilder.Or(current, entity => entity.TaskTypeEnum.HasValue && (int)entity.TaskTypeEnum.Value == (int)type));

            var userIdExpression = GetCollectionExpression(filterSet.ColibriUserIds, (current, selratiaUserId) =>
                PredicateBuilder.Or(current, entity => entity.ColibriUser == selratiaUserId));

            var issuerIdExpression = GetCollectionExpression(filterSet.IssuerIds, (current, selratiaIssuerId) =>
                PredicateBuilder.Or(current, entity => entity.IssuerId == selratiaIssuerId));

            // The groups are combined by AND. For example, Status {A, B} with IssuerIds {X}
            // matches tasks whose status is A or B and whose issuer is X.
            AttachToExpressionsAnd(ref predicateExpressions, statusExpression, typeExpression, userIdExpression,issuerIdExpression);

            return predicateExpressions;
        }
        #endregion
        #region include
        protected override Expression<Func<RecipeCalculationTask, object>>[] GetIncludesFull()
        {
            return new Expression<Func<RecipeCalculationTask, object>>[]
            {
                i => i.ColibriTaskEvents
            };
        }

        /// <summary>
        /// Leaving ExcludeSelratiaTaskEvents false eager-loads the event history; setting it true
        /// returns tasks without their events.
        /// </summary>
        protected Expression<Func<RecipeCalculationTask, object>>[] GetIncludes(ColibriTaskFilterSet selratiaTaskFilterSet)
        {
            if (!selratiaTaskFilterSet.ExcludeColibriTaskEvents)
                return GetIncludesFull();
            else
                return new Expression<Func<RecipeCalculationTask, object>>[] { };
        }
        #endregion

        public async Task<int> CountAsync(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken)
        {
            // This uses the same predicates as the list query but no includes and no MaxResults,
            // so the count can exceed the number of tasks a capped query returns.
            return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        public int Count(ColibriTaskFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    
    }
}
