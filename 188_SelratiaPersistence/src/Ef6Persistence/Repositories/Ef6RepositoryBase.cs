/*
 * Provides the shared Entity Framework 6 read, save and count logic for Guid-keyed tracked
 * entities, handing all storage to the injected IEntityRepository and adding custom-property
 * handling around it. When TEntity derives from ModelBaseCustomProperties and the repository is
 * neither an IColorQualityRepository nor an IJobMeasurementRepository, reads pass their results
 * through CustomPropertyService to load custom properties, and saves write those properties before
 * the entities. Filters are built as lists of LinqKit predicates. Subclasses override
 * GetPredicateExpression and the include methods, and compose key, name, folder and collection
 * filters with the protected helpers, some of which change the FilterSet they receive. Each
 * synchronous method runs its async counterpart on the thread pool and blocks on the result.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;
using Selratia.Persistence.Common;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    /// <summary>
    /// Subclasses must supply GetIncludesFull and, when their entity takes the custom-property
    /// branches, override CustomPropertyService; the type constraints let the helpers below filter
    /// on Oid.
    /// </summary>
    public abstract class Ef6RepositoryBase<TEntity> :
        IRepository<TEntity>,
        IEf6Repository
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
    {
        /// <summary>
        /// Every query, count and save goes through this instance; internal visibility lets other
        /// code in this assembly use it directly.
        /// </summary>
        internal readonly IEntityRepository<TEntity, Guid> Repository;

        protected Ef6RepositoryBase(IEntityRepository<TEntity, Guid> entityRepository)
        {
            Repository = entityRepository;
        }

        /// <summary>
        /// The default throws, so any repository whose entity takes the custom-property branches
        /// must override this. GetSingleAsync reads it before querying, the entity saves read it
        /// before writing, and the list reads reach it only after their query has run.
        /// </summary>
        protected virtual ICustomPropertyService CustomPropertyService =>
            throw new Exception($"Implementation of '{typeof(ICustomPropertyService)}' " +
                                $"needs to be provided by '{GetType()}'");

        /// <summary>
        /// Being one of these two repository types turns off every custom-property step in this
        /// class.
        /// </summary>
        private bool HasRelationToCustomProperties => this is IColorQualityRepository || this is IJobMeasurementRepository;
        /// <summary>
        /// Because this includes HasRelationToCustomProperties, the guard HasCustomProperties
        /// &amp;&amp; !HasRelationToCustomProperties used below is true exactly when TEntity is
        /// assignable to ModelBaseCustomProperties and the repository is not one of those two
        /// types.
        /// </summary>
        private bool HasCustomProperties => HasRelationToCustomProperties ||
                                            typeof(ModelBaseCustomProperties).IsAssignableFrom(typeof(TEntity));



        /// <summary>
        /// Predicates come from the virtual GetPredicateExpression, includes depend on
        /// ForNavigation via GetIncludes, and MaxResults is passed through. Custom properties load
        /// only when the guard holds and the filter does not exclude them, so
        /// ExcludeCustomProperties is always false when it reaches the service.
        /// </summary>
        public virtual async Task<IList<TEntity>> GetByFilterAsync(FilterSet filterSet,
            CancellationToken cancellationToken)
        {
            if (HasCustomProperties && !HasRelationToCustomProperties && !filterSet.ExcludeCustomProperties)
            {
                var result = await Repository.GetByFilterAsync<TEntity>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet),
                        null, null, filterSet.MaxResults)
                    .ConfigureAwait(false);
                // The query result is copied to a list, and the method returns whatever list the
                // service gives back.
                result = await CustomPropertyService
                    .LoadCustomPropertiesAsync(result.ToList(), filterSet.ExcludeCustomProperties, cancellationToken)
                    .ConfigureAwait(false);
                return result;
            }

            return await Repository.GetByFilterAsync<TEntity>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet),
                    null, null, filterSet.MaxResults)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Task.Run moves the async call onto the thread pool so its continuations need no
        /// synchronization context from the caller; failures surface from .Result wrapped in an
        /// AggregateException, and a token already cancelled stops the run before it starts.
        /// </summary>
        public virtual IList<TEntity> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken)
                .Result;
        }

        /// <summary>
        /// Always loads with the full include set, then loads custom properties for the one result
        /// with exclusion turned off.
        /// </summary>
        public virtual async Task<TEntity> GetSingleAsync(Guid id, CancellationToken cancellationToken)
        {
            if (HasCustomProperties && !HasRelationToCustomProperties)
            {
                // Read before the query, so a repository lacking the service override throws
                // without touching the database.
                var customPropertyService = CustomPropertyService;
                var result = await Repository.GetSingleAsync(cancellationToken, id, GetIncludesFull())
                    .ConfigureAwait(false);
                result = await customPropertyService
                    .LoadCustomPropertyAsync(result, false, cancellationToken)
                    .ConfigureAwait(false);
                return result;
            }

            return await Repository.GetSingleAsync(cancellationToken, id, GetIncludesFull())
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Variant that runs on an IColibriDbContext the caller already holds, with caller-chosen
        /// includes; custom-property handling matches the public overload.
        /// </summary>
        internal virtual async Task<TEntity> GetSingleAsync(IColibriDbContext ctx, Guid id, Expression<Func<TEntity, object>>[] includes, CancellationToken cancellationToken)
        {
            if (HasCustomProperties && !HasRelationToCustomProperties)
            {
                var customPropertyService = CustomPropertyService;
                var result = await Repository.GetSingleAsync(cancellationToken,ctx, id, includes)
                    .ConfigureAwait(false);
                result = await customPropertyService
                    .LoadCustomPropertyAsync(result, false, cancellationToken)
                    .ConfigureAwait(false);
                return result;
            }

            return await Repository.GetSingleAsync(cancellationToken,ctx, id, includes)
                .ConfigureAwait(false);
        }


        public virtual TEntity GetSingle(Guid id, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetSingleAsync(id, cancellationToken), cancellationToken).Result;
        }

        

        /// <summary>
        /// Like GetSingleAsync, this uses full includes and never excludes custom properties; there
        /// is no filter or result limit.
        /// </summary>
        public virtual async Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken)
        {
            if (HasCustomProperties && !HasRelationToCustomProperties)
            {
                var result = await Repository.GetAllAsync(cancellationToken, GetIncludesFull())
                    .ConfigureAwait(false);
                result =
                    await CustomPropertyService.LoadCustomPropertiesAsync(result.ToList(), false, cancellationToken)
                        .ConfigureAwait(false);
                return result;
            }

            return await Repository.GetAllAsync(cancellationToken, GetIncludesFull())
                .ConfigureAwait(false);
        }

        public virtual IList<TEntity> GetAll(CancellationToken cancellationToken)
        {
            return Task.Run(() => GetAllAsync(cancellationToken), cancellationToken)
                .Result;
        }

        /// <summary>
        /// Custom properties are saved first and their count is added to the entity save count, so
        /// the number returned for one entity can exceed one; if the property save throws, the
        /// entity is not written.
        /// </summary>
        public virtual async Task<int> SaveAsync(TEntity entity, CancellationToken cancellationToken)
        {
            if (HasCustomProperties && !HasRelationToCustomProperties)
            {
                var result =
                    await CustomPropertyService.SaveCustomPropertiesDictionaryAsync(new[] { entity }, cancellationToken)
                        .ConfigureAwait(false);
                result += await Repository.SaveAsync(cancellationToken, entity)
                    .ConfigureAwait(false);

                return result;
            }

            return await Repository.SaveAsync(cancellationToken, entity)
                .ConfigureAwait(false);
        }

        public virtual int Save(TEntity entity, CancellationToken cancellationToken)
        {
            var result = Task.Run(() => SaveAsync(entity, cancellationToken), cancellationToken).Result;
            return result;
        }

        /// <summary>
        /// Batch save with the same order as the single-entity overload; afterwards each entity
        /// implementing IDeletableRootEntity has its deleted items cleared.
        /// </summary>
        public virtual async Task<int> SaveAsync(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            var result = 0;

            if (HasCustomProperties && !HasRelationToCustomProperties)
            {
                result +=
                    await CustomPropertyService.SaveCustomPropertiesDictionaryAsync(entities.ToList(), cancellationToken)
                        .ConfigureAwait(false);
            }

            result += await Repository.SaveAsync(cancellationToken, entities)
                .ConfigureAwait(false);



            // Only reached when both saves finished without throwing, so after a failure the
            // deleted items remain recorded on the entities.
            foreach (var entity in entities)
            {
                (entity as IDeletableRootEntity)?.ClearAllDeletedItemsAfterSuccessfulSave();
            }

            return result;
        }

        public virtual int Save(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            var result = Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken)
                .Result;
            return result;
        }

        /// <summary>
        /// The default filter covers primary keys only; subclasses override it to add their own
        /// criteria.
        /// </summary>
        protected virtual IList<Expression<Func<TEntity, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
            => GetPrimaryKeyExpressions(filterSet);

        /// <summary>
        /// The quick-search flag has no effect unless a subclass overrides this;
        /// GetPredicateExpressionFolderPk calls this overload.
        /// </summary>
        protected virtual IList<Expression<Func<TEntity, bool>>> GetPredicateExpression(FilterSet filterSet,
            bool filterSetQuickSearch, CancellationToken cancellationToken)
        {
            return GetPredicateExpression(filterSet, cancellationToken);
        }

        /// <summary>
        /// Navigation loads include nothing unless a subclass says otherwise.
        /// </summary>
        protected virtual Expression<Func<TEntity, object>>[] GetIncludesForNavigation()
        {
            return Array.Empty<Expression<Func<TEntity, object>>>();
        }

        /// <summary>
        /// Used by the single, all and non-navigation filter loads, so it defines the full object
        /// graph those reads return.
        /// </summary>
        protected abstract Expression<Func<TEntity, object>>[] GetIncludesFull();

        /// <summary>
        /// Counts with the same predicates as GetByFilterAsync but without includes, MaxResults or
        /// custom properties.
        /// </summary>
        public async Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        public int Count(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// Changes the caller's filter set in place; a null key set is left alone.
        /// </summary>
        protected static void RemoveEmptyGuids(FilterSet filterSet)
        {
            filterSet.PrimaryKeys?.RemoveWhere(x => x == Guid.Empty);
        }

        private static IEnumerable<IEnumerable<T>> GetSplitObjectLists<T>(ICollection<T> filterObjects, int maxSize)
        {
            var splittedContacts = filterObjects.SplitInChunks(maxSize);
            return splittedContacts;
        }

        /// <summary>
        /// Same split for a LinqKit predicate start (PredicateBuilder.New), in chunks of 200 unless
        /// told otherwise.
        /// </summary>
        protected static List<Expression<Func<TEntity2, bool>>>
            GetSplitExpressions<T, TEntity2>(
                ExpressionStarter<TEntity2> whereClauseToAppendTo,
                ICollection<T> filterObjects,
                Func<Expression<Func<TEntity2, bool>>,
                    T, Expression<Func<TEntity2, bool>>> whereClauseToAppendFrom, int maxSize = 200)
            => GetSplitExpressions((Expression<Func<TEntity2, bool>>)whereClauseToAppendTo, filterObjects, whereClauseToAppendFrom, maxSize);

        /// <summary>
        /// Builds one expanded predicate per chunk of filter objects, folding each chunk with
        /// whereClauseToAppendFrom from the same whereClauseToAppendTo start, so chunks never carry
        /// each other's conditions. A null collection, or a split that yields no chunks, gives one
        /// expanded start expression. For example, keys split into three chunks give three
        /// predicates, each ORing only its own chunk's keys onto a fresh start.
        /// </summary>
        protected static List<Expression<Func<TEntity2, bool>>>
            GetSplitExpressions<T, TEntity2>(
                Expression<Func<TEntity2, bool>> whereClauseToAppendTo,
                ICollection<T> filterObjects,
                Func<Expression<Func<TEntity2, bool>>,
                    T, Expression<Func<TEntity2, bool>>> whereClauseToAppendFrom, int maxSize)
        {
            var filterExpressions = new List<Expression<Func<TEntity2, bool>>>();
            if (filterObjects == null)
            {
                // Expand inlines LinqKit invocations so Entity Framework receives a tree it can
                // translate.
                filterExpressions.Add(whereClauseToAppendTo
                    .Expand());

                return filterExpressions;
            }

            var splittedFilter =
                GetSplitObjectLists(filterObjects, maxSize).ToList();

            if (splittedFilter.Count < 1)
            {
                filterExpressions.Add(whereClauseToAppendTo
                    .Expand());
            }
            else
            {
                foreach (var list in splittedFilter)
                {
                    var innerFilterExpression = list.Aggregate(whereClauseToAppendTo,
                        whereClauseToAppendFrom);

                    filterExpressions.Add(innerFilterExpression.Expand());
                }
            }

            return filterExpressions;
        }


        /// <summary>
        /// ForNavigation selects the lighter include set; otherwise the full one is used.
        /// </summary>
        protected virtual Expression<Func<TEntity, object>>[] GetIncludes(FilterSet filterSet)
        {
            if (filterSet.ForNavigation) return GetIncludesForNavigation();
            return GetIncludesFull();
        }


        /// <summary>
        /// Replaces Names with a prepared copy only when WildcardSearch is set; calling it twice on
        /// the same filter set prepares the names twice.
        /// </summary>
        protected static void PrepareWildcardSearch(FilterSet filterSet)
        {
            if (filterSet.WildcardSearch)
                filterSet.Names = PrepareWildcardSearch(filterSet.Names);
        }

        /// <summary>
        /// Returns a new set instead of editing the input; a null set yields null, and prepared
        /// strings that come out equal collapse into one entry.
        /// </summary>
        protected static HashSet<string> PrepareWildcardSearch(HashSet<string> hashSet)
        {
            var newHashSet = new HashSet<string>();
            if (hashSet == null) return null;
            foreach (var s in hashSet)
            {
                newHashSet.Add(PrepareWildcardSearch(s));
            }

            return newHashSet;
        }


        /// <summary>
        /// Edits values in place; keys are copied to a list first so the loop never enumerates the
        /// dictionary while writing into it.
        /// </summary>
        protected static void PrepareWildcardSearch(Dictionary<string, string> dictionary)
        {
            if (dictionary == null) return;
            foreach (var currenKey in new List<string>(dictionary.Keys))
            {
                dictionary[currenKey] = PrepareWildcardSearch(dictionary[currenKey]);
            }
        }

        private static string PrepareWildcardSearch(string searchString)
        {
            //Unfortunately even if we use the SqlFunction "PatIndex" instead of "Contains" the performance stays the same
            //and the reason for doing so was to prevent an error with brackets, that might be part of a search, that would
            //end up withing SQL-Brackets
            return Framework.SearchUtils.Preparation.PrepareSearchString(searchString);
        }


        /// <summary>
        /// Shortcut without quick search, so when there is no key set the start carries LinqKit's
        /// true default and the keys do not restrict.
        /// </summary>
        protected IList<Expression<Func<TEntity, bool>>> GetPrimaryKeyExpressions(FilterSet filterSet)
        {
            return this.GetPrimaryKeyExpressions<TEntity>(filterSet);
        }

        /// <summary>
        /// Names are ORed together, by SQL Server PATINDEX pattern match under WildcardSearch or by
        /// equality otherwise, and that name filter is ANDed onto every key chunk, or ORed in quick
        /// search. Example: keys {a, b} and names {"x"} without quick search give (Oid == a || Oid
        /// == b) &amp;&amp; Name == "x".
        /// </summary>
        protected IList<Expression<Func<TNameableEntity, bool>>> GetPrimaryKeyAndNameExpressions<TNameableEntity>(
            FilterSet filterSet,
            bool quickSearch = false)
            where TNameableEntity : TEntity, INameable
        {
            // Changes filterSet.Names before the keys and names are read.
            if (filterSet.WildcardSearch)
                PrepareWildcardSearch(filterSet);

            var primaryKeyExpressions = this.GetPrimaryKeyExpressions<TNameableEntity>(filterSet, quickSearch);

            Expression<Func<TNameableEntity, bool>> nameFilterExpression =
                (filterSet.Names == null
                    ? quickSearch ? PredicateBuilder.New<TNameableEntity>() : PredicateBuilder.New<TNameableEntity>(true)
                    : PredicateBuilder.New<TNameableEntity>());
            if (filterSet.Names != null)
            {
                if (filterSet.WildcardSearch)
                {
                    // PatIndex returns the 1-based position of the pattern in Name, or 0 when
                    // absent, so > 0 means the prepared pattern occurs somewhere in Name.
                    nameFilterExpression = filterSet.Names.Aggregate(nameFilterExpression, (current, nameQuery) =>
                        current.Or(entity => SqlFunctions.PatIndex(nameQuery, entity.Name) > 0));
                }
                else
                {
                    nameFilterExpression = filterSet.Names.Aggregate(nameFilterExpression, (current, nameQuery) =>
                        current.Or(entity => entity.Name == nameQuery));
                }
            }

            // With no names given, the key chunks are returned unchanged.
            if (filterSet.Names != null)
            {
                if (quickSearch)
                    AttachToExpressionsOr(ref primaryKeyExpressions, nameFilterExpression);
                else
                    AttachToExpressionsAnd(ref primaryKeyExpressions, nameFilterExpression);
            }

            return primaryKeyExpressions;
        }

        /// <summary>
        /// Default folder overload: passes no folder clause, so one is built from FolderPk.
        /// </summary>
        protected virtual IList<Expression<Func<TEntity, bool>>> GetPredicateExpressionFolderPk<T>(
            FolderPkFilterSet filterSet, bool filterSetQuickSearch, CancellationToken cancellationToken)
            where T : TEntity, IEntityWithParentFolderOid
        {
            return this.GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, null, cancellationToken);
        }

        /// <summary>
        /// Starts from the quick-search-aware predicates of the subclass and, when FolderPk is set,
        /// attaches the folder clause to every chunk, ORed in quick search and ANDed otherwise. A
        /// caller-supplied whereClauseFolderPk replaces the built clause, and all of its
        /// expressions are attached.
        /// </summary>
        protected IList<Expression<Func<TEntity, bool>>> GetPredicateExpressionFolderPk<T>(FolderPkFilterSet filterSet,
            bool filterSetQuickSearch,
            List<Expression<Func<TEntity, bool>>> whereClauseFolderPk, CancellationToken cancellationToken)
            where T : TEntity, IEntityWithParentFolderOid
        {
            var whereClause = GetPredicateExpression(filterSet, filterSetQuickSearch, cancellationToken);

            if (whereClauseFolderPk == null)
            {
                // ORs FolderOid == key for each folder key; the cast to T, which implements
                // IEntityWithParentFolderOid, is how the lambda reaches FolderOid.
                var folderPkFilterExpression = GetCollectionExpression(filterSet.FolderPk,
                    (current, folderPkQuery) =>
                        current.Or(filterExpression =>
                            ((T)filterExpression).FolderOid ==
                            folderPkQuery), false);

                whereClauseFolderPk = new List<Expression<Func<TEntity, bool>>>
                    { folderPkFilterExpression };
            }

            if (filterSet.FolderPk != null)
            {
                if (filterSetQuickSearch)
                    AttachToExpressionsOr(ref whereClause, whereClauseFolderPk.ToArray());

                else
                    AttachToExpressionsAnd(ref whereClause, whereClauseFolderPk.ToArray());
            }


            return whereClause;
        }

        /// <summary>
        /// Keys are ORed in chunks of 200 through GetSplitExpressions. With no key set, a non-quick
        /// search starts from LinqKit's true default so keys do not restrict, while quick search
        /// omits it because its parts are later ORed, where a true default would admit every row.
        /// </summary>
        protected IList<Expression<Func<TEntity2, bool>>> GetPrimaryKeyExpressions<TEntity2>(FilterSet filterSet,
            bool quickSearch = false)
            where TEntity2 : TEntity
        {
            return GetSplitExpressions(
                filterSet.PrimaryKeys == null
                    ? quickSearch ? PredicateBuilder.New<TEntity2>() : PredicateBuilder.New<TEntity2>(true)
                    : PredicateBuilder.New<TEntity2>(), filterSet.PrimaryKeys, (current, primaryKey) =>
                    current.Or(item =>
                        item.Oid == primaryKey), 200);
        }

        /// <summary>
        /// Folds the collection with whereClause from a fresh starter; a null collection yields
        /// only the starter, which has a true default unless quickSearch is set.
        /// </summary>
        protected Expression<Func<TEntity, bool>> GetCollectionExpression<T>(
            IEnumerable<T> filterSetCollection,
            Func<Expression<Func<TEntity, bool>>, T, Expression<Func<TEntity, bool>>> whereClause, bool quickSearch = false)
        {
            Expression<Func<TEntity, bool>> filterExpressions = filterSetCollection == null
                ? quickSearch ? PredicateBuilder.New<TEntity>() : PredicateBuilder.New<TEntity>(true)
                : PredicateBuilder.New<TEntity>();
            if (filterSetCollection != null)
            {
                filterExpressions = filterSetCollection.Aggregate(filterExpressions, whereClause);
            }

            return filterExpressions;
        }

        /// <summary>
        /// Unlike GetCollectionExpression, the starting value depends only on quickSearch, not on
        /// whether the collection is null.
        /// </summary>
        protected Expression<Func<TEntity, bool>> GetCollectionAndExpression<T>(
            IEnumerable<T> filterSetCollection,
            Func<Expression<Func<TEntity, bool>>, T, Expression<Func<TEntity, bool>>> whereClause, bool quickSearch = false)
        {
            Expression<Func<TEntity, bool>> filterExpressions = quickSearch ? PredicateBuilder.New<TEntity>() : PredicateBuilder.New<TEntity>(true);
            if (filterSetCollection != null)
            {
                filterExpressions = filterSetCollection.Aggregate(filterExpressions, whereClause);
            }

            return filterExpressions;
        }

        /// <summary>
        /// ANDs every attachment onto each predicate of the list in place, then expands it. For
        /// three key chunks and one name filter, each of the three gains &amp;&amp; name, so every
        /// chunk keeps the same extra condition.
        /// </summary>
        protected void AttachToExpressionsAnd<TEntity2>(
            ref IList<Expression<Func<TEntity2, bool>>> filterExpressions,
            params Expression<Func<TEntity2, bool>>[] filterExpressionToAttach)
            where TEntity2 : TEntity
        {
            for (var i = 0; i < filterExpressions.Count; i++)
            {
                foreach (var filterToAttach in filterExpressionToAttach)
                {
                    filterExpressions[i] = filterExpressions[i].And(filterToAttach);
                }

                filterExpressions[i] = filterExpressions[i].Expand();
            }
        }

        /// <summary>
        /// OR form: each chunk becomes chunk || attachments, so an attachment can match rows that
        /// no key in that chunk matches.
        /// </summary>
        protected void AttachToExpressionsOr<TEntity2>(
            ref IList<Expression<Func<TEntity2, bool>>> filterExpressions,
            params Expression<Func<TEntity2, bool>>[] filterExpressionToAttach)
            where TEntity2 : TEntity
        {
            for (var i = 0; i < filterExpressions.Count; i++)
            {
                foreach (var filterToAttach in filterExpressionToAttach)
                {
                    filterExpressions[i] = filterExpressions[i].Or(filterToAttach);
                }

                filterExpressions[i] = filterExpressions[i].Expand();
            }
        }

        /// <summary>
        /// Single-expression form: the ref variable is reassigned with all attachments ANDed on,
        /// then expanded.
        /// </summary>
        protected void AttachToExpressionAnd<TEntity2>(
            ref Expression<Func<TEntity2, bool>> filterExpression,
            params Expression<Func<TEntity2, bool>>[] filterExpressionToAttach)
            where TEntity2 : TEntity
        {
            foreach (var filterToAttach in filterExpressionToAttach)
            {
                filterExpression = filterExpression.And(filterToAttach);
            }

            filterExpression = filterExpression.Expand();
        }

        /// <summary>
        /// Same as AttachToExpressionAnd but joins the attachments with OR, widening the match
        /// instead of narrowing it.
        /// </summary>
        protected void AttachToExpressionOr<TEntity2>(
            ref Expression<Func<TEntity2, bool>> filterExpression,
            params Expression<Func<TEntity2, bool>>[] filterExpressionToAttach)
            where TEntity2 : TEntity
        {
            foreach (var filterToAttach in filterExpressionToAttach)
            {
                filterExpression = filterExpression.Or(filterToAttach);
            }

            filterExpression = filterExpression.Expand();
        }
    }
}
