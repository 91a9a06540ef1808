/*
 * Rebuilds the four parameter sets of each job measurement recipe, namely calculation,
 * combinatorics, formulation and expert system, from their stored blobs.
 * JsonBlobHelper.CreateParametersFromBlob reads each blob into its storage type. A converter
 * lambda then turns that into domain parameters and maps them to the CQ entity type. Calculation
 * and combinatorics conversion use injected result handlers, while formulation and expert system
 * use static factory methods. Errors are logged per recipe.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common.Handlers.FormulationParametersHandler;
using Selratia.Persistence.Common.Handlers.ResultHandler;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Integration.Mappers;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.JobMeasurementRecipeHandler
{
    public class LoadJobMeasurementRecipeBlobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobMeasurementRecipe
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IStreamCompressor streamCompressor;
        private readonly ISerializationService serializationService;
        /// <summary>
        /// Used only for its CreateCalculationParameters conversion.
        /// </summary>
        private readonly LoadCalculationParametersHandler<Selratia.Domain.DbEntities.JobAggregate.Result> loadCalculationParametersHandler;
        private readonly LoadCombinatoricsParametersHandler<Selratia.Domain.DbEntities.JobAggregate.Result> loadCombinatoricsParametersHandler;
        /// <summary>
        /// Needed by the combinatorics mapping to the CQ type.
        /// </summary>
        private readonly ISumLimitsFactory sumLimitsFactory;

        public LoadJobMeasurementRecipeBlobHandler(
            IColibriLoggerSingleton logger,
            IStreamCompressor streamCompressor,
            ISerializationService serializationService,
            LoadCalculationParametersHandler<Selratia.Domain.DbEntities.JobAggregate.Result> loadCalculationParametersHandler,
            LoadCombinatoricsParametersHandler<Selratia.Domain.DbEntities.JobAggregate.Result> loadCombinatoricsParametersHandler,
            ISumLimitsFactory sumLimitsFactory) 
        {
            this.logger = logger;
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
            this.loadCalculationParametersHandler = loadCalculationParametersHandler;
            this.loadCombinatoricsParametersHandler = loadCombinatoricsParametersHandler;
            this.sumLimitsFactory = sumLimitsFactory;
        }

        protected override void DoWork(IList<TEntity> jobMeasurementRecipes)
        {
            foreach (var jobMeasurementRecipe in jobMeasurementRecipes)
            {
                // One try covers all four parameter sets. If the combinatorics blob fails, the
                // calculation parameters are already set, the formulation and expert system
                // parameters are not assigned for this recipe, and the loop moves on to the next
                // recipe.
                try
                {
                    // The lambda's declared parameter type, CalculationParametersDS, is the
                    // storage form the blob is read into before conversion.
                    jobMeasurementRecipe.CalculationParameters = JsonBlobHelper.CreateParametersFromBlob(
                        jobMeasurementRecipe.CalculationParametersBlob,
                        serializationService,
                        streamCompressor,
                        (CalculationParametersDS parametersDS) =>
                        {
                            // Converts to domain calculation parameters first, then maps them to
                            // the CQ type stored on the recipe.
                            return loadCalculationParametersHandler.CreateCalculationParameters(parametersDS)
                                .ToCQCalculationParameters();
                        }
                    );

                    jobMeasurementRecipe.CombinatoricsParameters = JsonBlobHelper.CreateParametersFromBlob(
                        jobMeasurementRecipe.CombinatoricsParametersBlob,
                        serializationService,
                        streamCompressor,
                        (CombinatoricsParametersDS parametersDS) =>
                        {
                            // Unlike the other mappings, the combinatorics mapping needs the sum
                            // limits factory.
                            return loadCombinatoricsParametersHandler.CreateCombinatoricsParameters(parametersDS)
                                .ToCQCombinatoricsParameters(sumLimitsFactory);
                        }
                    );

                    jobMeasurementRecipe.FormulationParameters = JsonBlobHelper.CreateParametersFromBlob(
                        jobMeasurementRecipe.FormulationParametersBlob,
                        serializationService,
                        streamCompressor,
                        (FormulationParametersDS parametersDS) =>
                        {
                            // A static factory, so formulation parameters need no injected
                            // handler.
                            return LoadFormulationParametersHandler.CreateFormulationParameters(parametersDS)
                                .ToCQFormulationParameters();
                        }
                    );

                    jobMeasurementRecipe.ExpertSystemParameters = JsonBlobHelper.CreateParametersFromBlob(
                        jobMeasurementRecipe.ExpertSystemParametersBlob,
                        serializationService,
                        streamCompressor,
                        (Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob.ExpertSystemParametersDS parametersDS) =>
                        {
                            // The null-forgiving operator only silences the nullable warning; it
                            // does not guard against a null result at run time.
                            return LoadExpertSystemParametersHandler<Selratia.Domain.DbEntities.JobAggregate.Result>.CreateExpertSystemParameters(parametersDS)!
                                .ToCQExpertSystemParameters();
                        }
                    );
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so one bad recipe does not stop the
                    // rest of the batch.
                    logger.Error(ex);
                }
            }
        }
    }
}
