/*
 * Builds the metadata object for the control side from three repository reads: every result of the
 * color-match template type, the thickness definitions for the colorant sets those templates
 * reference, and all anilox rollers. Templates are loaded first because their colorant set keys
 * form the thickness definition filter. Thickness definitions that are undefined or lack a
 * relative thickness are dropped in place before all three lists are wrapped read-only and handed
 * to the metadata factory. Any failure is logged and rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;

namespace Selratia.DORRORO.Colibri.Services.RequestHandlers
{
    public class EvmeriaControlMetaDataRequestHandler : IEvmeriaControlMetaDataRequestHandler
    {
        private readonly IMetaDataFactory metaDataFactory;
        private readonly IResultRepository resultRepository;
        private readonly IAniloxRollerRepository aniloxRollerRepository;
        private readonly IThicknessDefinitionRepository thicknessDefinitionRepository;
        private readonly IColibriLoggerSingleton logger;

        public EvmeriaControlMetaDataRequestHandler(IMetaDataFactory metaDataFactory, 
                                            IResultRepository resultRepository,
                                            IThicknessDefinitionRepository thicknessDefinitionRepository,
                                            IColibriLoggerSingleton logger,
                                            IAniloxRollerRepository aniloxRollerRepository
                                            )
        {
            this.metaDataFactory = metaDataFactory;
            this.resultRepository = resultRepository;
            this.thicknessDefinitionRepository   = thicknessDefinitionRepository;
            this.logger = logger;
            this.aniloxRollerRepository = aniloxRollerRepository;
        }

        /// <summary>
        /// Runs the three reads one after another, not in parallel, and returns whatever the
        /// metadata factory builds from them.
        /// </summary>
        public async Task<MetaData> MetaDataAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var resultFilterSet = new ResultFilterSet();
                resultFilterSet.AddResultType((int)RESULT_TYPE.COLORMATCH_TEMPLATE);
                var templates = await resultRepository.GetByFilterAsync(resultFilterSet, cancellationToken).ConfigureAwait(false);

                var thicknessDefinitionFilterSet = new ThicknessDefinitionFilterSet();
                // Templates without a colorant set are skipped; duplicate keys are passed through
                // as they are, so several templates sharing one colorant set give repeated keys.
                var colorantSetKeys = templates.Where(t => t.ColorantSetOid != null).Select(t => t.ColorantSetOid!.Value).ToArray();
                thicknessDefinitionFilterSet.AddColorantSetKeys(colorantSetKeys); 
                IList<ThicknessDefinition> thicknessDefinitions = await thicknessDefinitionRepository.GetByFilterAsync(thicknessDefinitionFilterSet, cancellationToken).ConfigureAwait(false);
                // Filtering must happen before the wrapping below, because each wrapper is a view
                // over the same list rather than a copy.
                RemoveInvalidThicknessDefinitions(thicknessDefinitions);

                var aniloxRollers = await aniloxRollerRepository.GetAllAsync(cancellationToken).ConfigureAwait(false);

                var metaData = metaDataFactory.Create(new ReadOnlyCollection<Result>(templates),
                                                      new ReadOnlyCollection<ThicknessDefinition>(thicknessDefinitions),
                                                      new ReadOnlyCollection<AniloxRoller>(aniloxRollers));
                return metaData;
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original exception and stack trace for the caller after
                // logging.
                logger.Error("Error in MetaDataAsync.", ex);
                throw;
            }
        }

        private void RemoveInvalidThicknessDefinitions(IList<ThicknessDefinition> thicknessDefinitions)
        {
            // Guards against a null list before anything is indexed or removed.
            Check.ArgumentNullCheck(thicknessDefinitions, nameof(thicknessDefinitions), nameof(RemoveInvalidThicknessDefinitions));

            // Walking from the end keeps RemoveAt from shifting unvisited items; with three
            // entries where indexes 1 and 2 are invalid, index 2 is removed, then index 1, and
            // index 0 is still checked.
            for (int i = thicknessDefinitions.Count - 1; i >= 0; i--)
            {
                // An undefined state is tested first, so an undefined entry that also lacks a
                // relative thickness is logged only under the undefined message.
                if (thicknessDefinitions[i].State == ThicknessDefinitionState.Undefined)
                {
                    logger.DebugFormat("Removed thickness definition '{0}' with status undefined.", thicknessDefinitions[i].Name);
                    thicknessDefinitions.RemoveAt(i);
                }
                else if (!thicknessDefinitions[i].RelativeThickness.HasValue)
                {
                    logger.DebugFormat("Removed thickness definition '{0}' with null as relative thickness.", thicknessDefinitions[i].Name);
                    thicknessDefinitions.RemoveAt(i);
                }
            }
        }
    }
}
