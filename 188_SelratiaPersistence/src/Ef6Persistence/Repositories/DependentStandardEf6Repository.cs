/*
 * Provides dependent-standard queries on top of the generic sample repository and ties filtering
 * and loading to each entity's master sample. GetIncludes and GetIncludesFull both append the
 * MasterSample navigation. GetUserGroupWhereClause and GetPredicateExpressionFolderPk<T> supply
 * predicate builders that reach folders through that master sample. Limit includes come from the
 * standard repository's generic helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories {
    public class DependentStandardEf6Repository : GenericSampleEf6Repository<DependentStandard>, IDependentStandardRepository {

        /// <summary>
        /// Every dependency is passed unchanged to the base sample repository, and this class adds
        /// no fields of its own.
        /// </summary>
        public DependentStandardEf6Repository(
            IEntityRepository<DependentStandard, Guid> entityRepository,
            GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<AbstractSample> genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
            ISpectrumConditionCache spectrumConditionCache,
            IReportSettingsRelationService<DependentStandard> reportSettingsRelationService,
            CounterIdEf6Repository counterIdEf6Repository,
            ICustomPropertyService customPropertyService,
            IUserDbConnection userDbConnection) : base(
            entityRepository, 
            genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
            spectrumConditionCache,
            reportSettingsRelationService,
            counterIdEf6Repository,
            customPropertyService,
            userDbConnection) {
        }

        protected override Expression<Func<DependentStandard, object>>[] GetIncludes(SampleFilterSet filterSet) {
            var includes = new List<Expression<Func<DependentStandard, object>>>();
            // Base includes come first and MasterSample is appended after them, so the default
            // include set also loads the master sample.
            includes.AddRange(base.GetIncludes(filterSet));
            includes.AddRange(GetIncludesMasterSample());
            return includes.ToArray();
        }

        /// <summary>
        /// Returns a fold step; each call ORs the running predicate with a visibility test for one
        /// user-group oid.
        /// </summary>
        protected override Func<Expression<Func<DependentStandard, bool>>, Guid, Expression<Func<DependentStandard, bool>>> GetUserGroupWhereClause() {
            return (current, userGroupOid) =>
            {
                // A sample matches when one of its own folders, or one of its master sample's
                // folders, is linked to the group. A dependent standard therefore also matches
                // through its master's folders.
                return current.Or(sample =>
                    sample.FolderSamples.Any(folder => folder.Folder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid)) ||
                    sample.MasterSample.FolderSamples.Any(folder => folder.Folder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid)));
            };
        }

        protected override IList<Expression<Func<DependentStandard, bool>>> GetPredicateExpressionFolderPk<T>(FolderPkFilterSet filterSet, bool filterSetQuickSearch, CancellationToken cancellationToken) {
            Expression<Func<DependentStandard, bool>> folderExpression = GetCollectionExpression(filterSet.FolderPk, (current, folderPkQuery) =>
            {
                // Folder matching here looks only at the master sample's folders. Each oid in
                // FolderPk adds an OR branch, so {F1, F2} matches a dependent standard whose
                // master sits in F1 or F2. The entity is cast to T to reach MasterSample.
                return current.Or(entity =>
                    ((T)entity).MasterSample.FolderSamples.Any(folder => folder.FolderOid == folderPkQuery));
            });
            var expressions = new List<Expression<Func<DependentStandard, bool>>> { folderExpression };
            // The folder expression becomes the starting list that is passed to the four-argument
            // base overload together with the quick-search flag.
            return GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, expressions, cancellationToken);
        }

        protected override Expression<Func<DependentStandard, object>>[] GetIncludesFull() {
            var includes = new List<Expression<Func<DependentStandard, object>>>();
            includes.AddRange(GetIncludesLimits());
            includes.AddRange(GetIncludesSolidRecipe());
            includes.AddRange(GetIncludesBreakdowns());
            includes.AddRange(GetIncludesForMeasurements());
            includes.AddRange(GetIncludesMasterSample());
            return includes.ToArray();
        }

        private static IList<Expression<Func<DependentStandard, object>>> GetIncludesMasterSample() {
            var includes = new List<Expression<Func<DependentStandard, object>>>();
            includes.Add(s => s.MasterSample);
            return includes;
        }
        /// <summary>
        /// Limit includes for dependent standards come from the same static generic helper on
        /// StandardEf6Repository.
        /// </summary>
        protected override IList<Expression<Func<DependentStandard, object>>> GetIncludesLimits() {
            return StandardEf6Repository.GetIncludesLimits<DependentStandard>();
        }

    }
}
