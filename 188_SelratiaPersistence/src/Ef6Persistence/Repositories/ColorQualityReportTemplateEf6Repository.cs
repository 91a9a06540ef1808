/*
 * Stores and queries color quality report templates through a shared Entity Framework 6 repository
 * base. Saves go through the list overload of SaveAsync, which clears each template's Folder
 * reference before calling the base save. Filtering builds a list of predicate expressions. Folder
 * keys are joined with Or into one expression, and a check on the user groups of the template's
 * folder is added with AttachToExpressionsAnd. GetByFilterAsync runs these predicates, with Folder
 * included, on a new context over the read-only connection. The synchronous GetByFilter and Count
 * block on their async counterparts.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class ColorQualityReportTemplateEf6Repository : Ef6RepositoryBase<ColorQualityReportTemplate>, IColorQualityReportTemplateRepository
    {
        #region Fields

        /// <summary>
        /// Supplies the read-only connection on which GetByFilterAsync opens its own context.
        /// </summary>
        private readonly IUserDbConnection userDbConnection;

        #endregion Fields

        #region Constructors

        public ColorQualityReportTemplateEf6Repository(IEntityRepository<ColorQualityReportTemplate, Guid> entityRepository, IUserDbConnection userDbConnection)
            : base(entityRepository)
        {
            this.userDbConnection = userDbConnection;
        }

        #endregion Constructors

        #region Save

        public override async Task<int> SaveAsync(ColorQualityReportTemplate colorQualityReportTemplate, CancellationToken cancellationToken)
        {
            // Wraps the single template in a one-item list, so both overloads share the
            // Folder-clearing step below.
            return await SaveAsync(new List<ColorQualityReportTemplate> { colorQualityReportTemplate }, cancellationToken)
                .ConfigureAwait(false);
        }

        public override async Task<int> SaveAsync(IList<ColorQualityReportTemplate> colorQualityReportTemplates, CancellationToken cancellationToken)
        {
            foreach (var colorQualityReportTemplate in colorQualityReportTemplates)
            {
                // Sets the navigation property to null on the caller's own objects, so after
                // saving they no longer reference a Folder. An empty list skips the loop and still
                // reaches the base save.
                colorQualityReportTemplate.Folder = null;
            }
            return await base.SaveAsync(colorQualityReportTemplates, cancellationToken).ConfigureAwait(false);
        }

        #endregion Save

        #region GetPredicateExpression

        protected override IList<Expression<Func<ColorQualityReportTemplate, bool>>> GetPredicateExpression(FilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // The plain FilterSet path never uses quick search.
            return GetPredicateExpression(filterSet, false, cancellationToken);
        }

        protected override IList<Expression<Func<ColorQualityReportTemplate, bool>>> GetPredicateExpression(FilterSet filterSet,
            bool quickSearch,
            CancellationToken cancellationToken)
        {
            return GetPrimaryKeyAndNameExpressions<ColorQualityReportTemplate>(filterSet, quickSearch);
        }

        protected override IList<Expression<Func<ColorQualityReportTemplate, bool>>> GetPredicateExpressionFolderPk<T>(FolderPkFilterSet filterSet,
            bool filterSetQuickSearch,
            CancellationToken cancellationToken)
        {
            // Folds each FolderPk value into one Or chain, so keys A and B give FolderOid == A ||
            // FolderOid == B. The entity is cast to T to read FolderOid.
            var folderPkExpression = GetCollectionExpression(filterSet.FolderPk,
                (current, folderPkQuery) => current.Or(entity => ((T)entity).FolderOid == folderPkQuery));
            var testResult = new List<Expression<Func<ColorQualityReportTemplate, bool>>>
            {
                folderPkExpression,
            };

            // Hands the folder expression to the base overload as the starting list, along with
            // the quick-search flag.
            return GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, testResult, cancellationToken);
        }

        /// <summary>
        /// This overload is chosen over the FilterSet overloads whenever the argument's static type
        /// is ColorQualityReportTemplateFilterSet, because that parameter type is the closer match.
        /// </summary>
        private IList<Expression<Func<ColorQualityReportTemplate, bool>>> GetPredicateExpression(ColorQualityReportTemplateFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            var expressions = GetPredicateExpressionFolderPk<ColorQualityReportTemplate>(filterSet, false, cancellationToken);

            // Attach user group Fk...
            var userGroupFkExpression = GetCollectionExpression(filterSet.UserGroups,
                (current, userGroupOid) =>
                    current.Or(job => job.Folder.UserGroupFolder.Any(userGroupFolder =>
                        userGroupFolder.ColibriUserGroupOid == userGroupOid)));

            // A template passes when its folder has any UserGroupFolder whose ColibriUserGroupOid
            // is one of filterSet.UserGroups. Because expressions is passed by ref, the helper can
            // replace or extend the variable in place.
            AttachToExpressionsAnd(ref expressions, userGroupFkExpression);

            return expressions;
        }

        #endregion GetPredicateExpression

        protected override Expression<Func<ColorQualityReportTemplate, object>>[] GetIncludesFull()
        {
            return new Expression<Func<ColorQualityReportTemplate, object>>[]
            {
                colorQualityTemplate => colorQualityTemplate.Folder,
            };
        }

        public async Task<IList<ColorQualityReportTemplate>> GetByFilterAsync(ColorQualityReportTemplateFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // A new context is created on the read-only connection for each call and is disposed
            // when the query finishes, so the returned templates outlive the context that loaded
            // them.
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                // Passes the composed predicates, the includes chosen for this filter set and
                // filterSet.MaxResults. The remaining arguments are left null.
                var result = await Repository.GetByFilterAsync<ColorQualityReportTemplate>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken),
                        GetIncludes(filterSet), null, null, filterSet.MaxResults, null)
                    .ConfigureAwait(false);

                var count = result.Count;
                return result;
            }
        }

        public IList<ColorQualityReportTemplate> GetByFilter(ColorQualityReportTemplateFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Blocks the caller until the async query completes on a thread-pool thread. Failures
            // surface wrapped in an AggregateException from Result.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ColorQualityReportTemplateFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Unlike GetByFilterAsync, no context argument is given here.
            return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
                .ConfigureAwait(false);
        }

        public int Count(ColorQualityReportTemplateFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Same blocking wrapper as GetByFilter, built over CountAsync.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
