namespace Selratia.Services.Database
{
    using Selratia.Domain.Abstractions.Tracking;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.Reporting;
    using Selratia.Domain.EntitySearchParameters;
    using Selratia.Domain.Interfaces.Domain;
    using Selratia.Domain.Interfaces.Persistence.Repositories;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.Interfaces;

    /// <summary>
    /// Handles loading and saving the report settings relation for an entity.
    /// </summary>
    /// <typeparam name="TEntity">The type of entity that should be processed.</typeparam>
    public class ReportSettingsRelationService<TEntity> : IReportSettingsRelationService<TEntity>
        where TEntity : ModelBase, IHasReportSettingsRelation
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly IColibriLoggerSingleton logger;

        /// <summary>
        /// repository for report settings relation.
        /// </summary>
        private readonly IReportSettingsRelationRepository reportSettingsRelationRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSettingsRelationService{TEntity}"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="reportSettingsRelationRepository">The report settings relation repository.</param>
        [DInject]
        public ReportSettingsRelationService(IColibriLoggerSingleton logger, IReportSettingsRelationRepository reportSettingsRelationRepository)
        {
            this.logger = logger;
            this.reportSettingsRelationRepository = reportSettingsRelationRepository;
        }

        /// <summary>
        /// Injects the report settings relation for the entity.
        /// </summary>
        /// <param name="entity">The entity to load.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// Returns the loaded entity.
        /// </returns>
        public async Task<TEntity> LoadReportSettingsRelationAsync(TEntity entity, CancellationToken cancellationToken)
        {
            // A null entity yields null without calling the batch overload.
            if (entity == null)
            {
                return default;
            }

            IList<TEntity> entities = new List<TEntity>();
            entities.Add(entity);
            entities = await this.LoadReportSettingsRelationAsync(entities, cancellationToken).ConfigureAwait(false);

            // The batch overload returns the list it was given, so the count only falls to zero if
            // it returns an empty list.
            return entities.Count == 0 ? default : entities[0];
        }

        /// <summary>
        /// Injects report settings relations for a range of entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// Returns the loaded entities.
        /// </returns>
        public async Task<IList<TEntity>> LoadReportSettingsRelationAsync(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            // Cancellation and other errors are logged and swallowed, and the same list is
            // returned. Entities assigned before the failure keep their new relation, the rest
            // keep their old value.
            try
            {
                // A null or empty list is returned as is, without querying the repository.
                if (entities == null || entities.Count == 0)
                {
                    return entities;
                }

                var oids = entities.Select(e => e.Oid).ToList();
                var filter = new ReportSettingsRelationFilterSet();
                filter.AddRecordOids(oids);

                var relations = await reportSettingsRelationRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);

                // Keyed by the relation's ForeignKeyOid, which is matched against each entity's
                // Oid below. Relations without a foreign key are skipped because they cannot be
                // matched to any entity.
                var map = new Dictionary<Guid, ReportSettingsRelation>();
                foreach (var reportSettingsRelation in relations)
                {
                    if (reportSettingsRelation.ForeignKeyOid.HasValue)
                    {
                        map.TryAdd(reportSettingsRelation.ForeignKeyOid.Value, reportSettingsRelation);
                        // The indexer overwrites whatever TryAdd stored, so when several relations
                        // share one key the last one returned by the repository is kept.
                        map[reportSettingsRelation.ForeignKeyOid.Value] = reportSettingsRelation;
                    }
                }

                // Every entity is assigned, including a null, so a relation left over from an
                // earlier load is cleared when none is stored for it any more.
                foreach (var entity in entities)
                {
                    if (map.TryGetValue(entity.Oid, out var reportSettingsRelation))
                    {
                        entity.ReportSettingsRelation = reportSettingsRelation;
                    }
                    else
                    {
                        entity.ReportSettingsRelation = null;
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                this.logger.Debug("LoadReportSettingsRelation: Task cancelled", e);
            }
            catch (Exception e)
            {
                this.logger.Error("Exception while trying to load report settings relation of entity", e);
            }

            return entities;
        }

        /// <summary>
        /// Saves the report settings relations of the entities of the specified list.
        /// </summary>
        /// <param name="entities">A list of entities which report settings relations is to be saved.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns the number of records affected.</returns>
        public async Task<int> SaveReportSettingRelationsDictionaryAsync(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            // Every path that does not reach the repository, or fails, yields 0, so callers cannot
            // tell "nothing to save" from a logged failure.
            int returnCode;
            try
            {
                if (entities == null || entities.Count == 0)
                {
                    return 0;
                }

                IList<ReportSettingsRelation> allReportSettingsRelationsFound = this.ExtractReportSettingsRelations(entities);
                // Skips the repository call when no entity carries a relation.
                if (allReportSettingsRelationsFound.Count == 0)
                {
                    return 0;
                }

                this.logger.DebugFormat("Found '{0}' report settings relations that can be saved.", allReportSettingsRelationsFound.Count);

                int affected = await this.reportSettingsRelationRepository.SaveAsync(allReportSettingsRelationsFound, cancellationToken).ConfigureAwait(false);

                // The relation count and the entity count can differ, because entities without a
                // relation and repeated Oids are left out.
                this.logger.DebugFormat("Saving of {0} report settings relations of {1} entities affected {2} row(s).",
                    allReportSettingsRelationsFound.Count,
                    entities.Count,
                    affected);

                returnCode = affected;
            }
            catch (OperationCanceledException)
            {
                this.logger.Debug("A task was cancelled.");
                returnCode = 0;
            }
            catch (Exception e)
            {
                this.logger.Error("Exception while trying to save report settings relations of entity. ", e);
                returnCode = 0;
            }

            return returnCode;
        }

        /// <summary>
        /// Saves the report settings relation of the specified entity.
        /// </summary>
        /// <param name="entity">The entity which report settings relations is to be saved.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns the number of records affected.</returns>
        public async Task<int> SaveReportSettingRelationsDictionaryAsync(TEntity entity, CancellationToken cancellationToken)
        {
            // Wraps the entity in a one-item list. A null entity becomes a list holding null,
            // which the batch overload does not skip, so the null is dereferenced and the error
            // ends up logged with 0 returned.
            return await this.SaveReportSettingRelationsDictionaryAsync(new List<TEntity>() { entity }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Collects one relation per entity Oid in input order. When the same Oid appears more than
        /// once, only the first entity's relation is kept. Entities without a relation are skipped.
        /// </summary>
        private IList<ReportSettingsRelation> ExtractReportSettingsRelations(IEnumerable<TEntity> entities)
        {
            // List.Contains makes this check linear per entity, so the whole pass is quadratic in
            // the number of entities.
            var used = new List<Guid>();
            var relations = new List<ReportSettingsRelation>();

            foreach (TEntity entity in entities)
            {
                if (entity.ReportSettingsRelation == null)
                {
                    this.logger.DebugFormat("No ReportSettingsRelation available.");
                    continue;
                }

                if (used.Contains(entity.Oid))
                {
                    continue;
                }

                used.Add(entity.Oid);
                relations.Add(entity.ReportSettingsRelation);
            }

            return relations;
        }
    }
}
