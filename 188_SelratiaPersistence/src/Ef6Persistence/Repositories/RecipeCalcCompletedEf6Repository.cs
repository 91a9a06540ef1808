/*
 * Queries RecipeCalcCompleted records through a generic entity repository by turning a filter set
 * into a list of predicate expressions, include paths and a CreationTime ordering. For a
 * ColibriTaskEventFilterSet, the base primary-key predicates are built first, then a clause on
 * task keys and event statuses is ANDed onto them. The synchronous Count and GetByFilter wrap the
 * async methods and block on their result.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class RecipeCalcCompletedEf6Repository(IEntityRepository<RecipeCalcCompleted, Guid> entityRepository)
    : Ef6RepositoryBase<RecipeCalcCompleted>(entityRepository), IRecipeCalcCompletedRepository
    {

        //GetByFilterAsync
        public override async Task<IList<RecipeCalcCompleted>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // The base FilterSet overload passes no result limit, unlike the
            // ColibriTaskEventFilterSet overload, which forwards MaxResults.
            return await Repository.GetByFilterAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken),
                GetIncludes(filterSet), entity => entity.CreationTime).ConfigureAwait(false);
        }

        public async Task<IList<RecipeCalcCompleted>> GetByFilterAsync(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken)
        {
            var predicateExpression = GetPredicateExpression(filterSet, cancellationToken);

            return await Repository.GetByFilterAsync(cancellationToken, predicateExpression,
                GetIncludes(filterSet), entity => entity.CreationTime, maxResults: filterSet.MaxResults).ConfigureAwait(false);
        }

        public IList<RecipeCalcCompleted> GetByFilter(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Task.Run moves the async call onto the thread pool before .Result blocks, so its
            // continuations don't need the caller's synchronization context; failures surface as
            // an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Counting uses only the predicates, with no includes or ordering.
            return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        public int Count(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        protected override IList<Expression<Func<RecipeCalcCompleted, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // RemoveEmptyGuids runs on the filter set before the primary-key expressions are
            // built, so those expressions see the set as that call leaves it.
            RemoveEmptyGuids(filterSet);
            return GetPrimaryKeyExpressions(filterSet);
        }

        protected override Expression<Func<RecipeCalcCompleted, Object>>[] GetIncludesFull()
        {
            return
            [
                i  =>   i.ColibriTask
            ];
        }

        private IList<Expression<Func<RecipeCalcCompleted, bool>>> GetPredicateExpression(ColibriTaskEventFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The cast is required: without it, overload resolution would pick this method itself
            // and recurse endlessly instead of reaching the base predicate builder.
            IList<Expression<Func<RecipeCalcCompleted, bool>>> predicates = GetPredicateExpression((FilterSet)filterSet, cancellationToken);

            Expression<Func<RecipeCalcCompleted, bool>> selratiaTaskOidWhereClause = GetWhereClauseSelratiaTaskOid(filterSet);

            AttachToExpressionsAnd(ref predicates, selratiaTaskOidWhereClause);

            return predicates;
        }

        protected Expression<Func<RecipeCalcCompleted, bool>> GetWhereClauseSelratiaTaskOid(ColibriTaskEventFilterSet filterSet)
        {
            // Within SelratiaTaskKeys the keys are OR-ed, so a record matches if it belongs to any
            // listed task; the EventStatus values are OR-ed among themselves in the same way.
            Expression<Func<RecipeCalcCompleted, bool>> wouldBeWhereClauseTaskKeyCollection = GetCollectionExpression(filterSet.ColibriTaskKeys,
                (current, taskKeyQuery) => current.Or(entity => entity.ColibriTaskOid == taskKeyQuery));

            Expression<Func<RecipeCalcCompleted, bool>> query = GetCollectionExpression(filterSet.EventStatus,
                (current, eventStatus) => current.Or(entity => entity.EventStatus == eventStatus));

            // The task-key group and the status group are ANDed, so keys {A, B} and status {Done}
            // give (ColibriTaskOid == A || ColibriTaskOid == B) && EventStatus == Done.
            AttachToExpressionAnd(ref wouldBeWhereClauseTaskKeyCollection, query);

            return wouldBeWhereClauseTaskKeyCollection;
        }
    }
}
