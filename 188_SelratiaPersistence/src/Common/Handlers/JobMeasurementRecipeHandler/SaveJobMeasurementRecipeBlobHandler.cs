/*
 * Writes the four parameter sets of each job measurement recipe, namely calculation,
 * combinatorics, formulation and expert system, back into their blob properties with
 * JsonBlobHelper.CreateJsonBlob. It is the counterpart of the recipe blob load handler, which
 * reads the same four blobs.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common.Handlers.FormulationParametersHandler;
using Selratia.Persistence.Common.Handlers.ResultHandler;
using Selratia.Produce.Cq.Integration.Mappers;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementRecipeHandler
{
    public class SaveJobMeasurementRecipeBlobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurementRecipe
    {
        /// <summary>
        /// Only used to record per-recipe failures.
        /// </summary>
        private readonly IColibriLoggerSingleton logger;
        private readonly IStreamCompressor streamCompressor;
        private readonly ISerializationService serializationService;

        public SaveJobMeasurementRecipeBlobHandler(
            IColibriLoggerSingleton logger,
            IStreamCompressor streamCompressor,
            ISerializationService serializationService) 
        {
            this.logger = logger;
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
        }

        protected override void DoWork(IList<TEntity> jobMeasurementRecipes)
        {
            foreach (var jobMeasurementRecipe in jobMeasurementRecipes)
            {
                // A single try spans all four writes. An exception in the formulation blob leaves
                // the calculation and combinatorics blobs updated, but the formulation and expert
                // system blobs unchanged for that recipe.
                try
                {
                    // Null parameter sets are skipped and their existing blob is kept, so clearing
                    // a parameter set in memory does not clear what is stored.
                    if (jobMeasurementRecipe.CalculationParameters != null)
                    {
                        // The blob is rebuilt from the current parameters on every save and
                        // replaces the old value.
                        jobMeasurementRecipe.CalculationParametersBlob = JsonBlobHelper.CreateJsonBlob(
                            jobMeasurementRecipe.CalculationParameters,
                            serializationService,
                            streamCompressor);
                    }

                    if (jobMeasurementRecipe.CombinatoricsParameters != null)
                    {
                        jobMeasurementRecipe.CombinatoricsParametersBlob = JsonBlobHelper.CreateJsonBlob(
                            jobMeasurementRecipe.CombinatoricsParameters,
                            serializationService,
                            streamCompressor);
                    }

                    if (jobMeasurementRecipe.FormulationParameters != null)
                    {
                        jobMeasurementRecipe.FormulationParametersBlob = JsonBlobHelper.CreateJsonBlob(
                            jobMeasurementRecipe.FormulationParameters,
                            serializationService,
                            streamCompressor);
                    }

                    if (jobMeasurementRecipe.ExpertSystemParameters != null)
                    {
                        jobMeasurementRecipe.ExpertSystemParametersBlob = JsonBlobHelper.CreateJsonBlob(
                            jobMeasurementRecipe.ExpertSystemParameters,
                            serializationService,
                            streamCompressor);
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged and swallowed; the loop continues with the next recipe
                    // and the caller gets no signal.
                    logger.Error(ex);
                }
            }
        }
    }
}
