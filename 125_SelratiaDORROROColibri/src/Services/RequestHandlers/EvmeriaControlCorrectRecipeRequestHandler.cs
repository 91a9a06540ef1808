/*
 * Processes one correction request read from a CxF3 stream and writes a CxF3 answer stream in its
 * finally block, whether processing succeeded or failed, reporting progress in numbered steps
 * along the way. After the request is validated, a request carrying a recipe id is corrected from
 * that recipe's last sequence. Otherwise a template drives combinatorics to get first-shot
 * predictions, and each prediction is corrected concurrently into a newly saved recipe. Both paths
 * reload the produced recipes, drop those that are worse than the trial or need too much addition,
 * rank the rest by weighted penalty and cut the list to the requested count. Warnings and system
 * infos gather in concurrent bags shared by the parallel corrections, and are deduplicated and
 * sorted before answering.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DORRORO.Colibri.Domain.Constants;
using static Selratia.DORRORO.Colibri.Domain.Constants.Enumerations;
using Selratia.DORRORO.Colibri.Domain.Exceptions;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.DORRORO.Colibri.Domain.Tuples;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using IColorimetryEngine = Selratia.Domain.Interfaces.Computation.IColorimetryEngine;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.ImportExportTools.Abstractions.Xml;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Exceptions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text;

namespace Selratia.DORRORO.Colibri.Services.RequestHandlers
{
    public class EvmeriaControlCorrectRecipeRequestHandler : IEvmeriaControlCorrectRecipeRequestHandler
    {
        /// <summary>
        /// Step values reported as the current progress step. CorrectionProgressStep is reported
        /// once per corrected row and once per predicted sample, so it can appear many times during
        /// one combinatorics request.
        /// </summary>
        private const int MinimumProgressStep = 0;
        private const int InitialLoadingProgressStep = 1;
        private const int FirstShotProgressStep = 2;
        private const int CorrectionProgressStep = 3;

        private static readonly int[] ProgressSteps = [
            MinimumProgressStep,
            InitialLoadingProgressStep,
            FirstShotProgressStep,
            CorrectionProgressStep];

        /// <summary>
        /// The step count is 4, one more than the highest step value 3. The final report at the end
        /// of every request therefore sits above every intermediate step.
        /// </summary>
        private static readonly int MaximumProgressStep = ProgressSteps.Length;
        /// <summary>
        /// Varnish addition limit, in the amount type of a recipe's last sequence.
        /// PrepareRecipesForRanking adds Warning.ALotOfVarnishAdditionNeeded above it but still
        /// keeps the recipe.
        /// </summary>
        private const double ThresholdForVarnishAdditionWarning = 20;

        private readonly IEvmeriaControlCxF3RequestReader evmeriaControlCxF3RequestReader;
        private readonly IResultRepository resultRepository;
        private readonly IColibriLoggerSingleton logger;
        private readonly IEvmeriaControlCxF3AnswerCreator evmeriaControlCxF3AnswerCreator;
        private readonly IRecipeCorrector recipeCorrector;
        private readonly IRecipeSequenceFactory recipeFactory;
        private readonly IRecipeCalcAnswerSaver recipeCalcAnswerSaver;
        private readonly IRecipeRepository recipeRepository;
        private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository;
        private readonly ISampleRepository sampleRepository;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IColorDifferenceCalculator colorDifferenceCalculator;
        private readonly IDeltaE2000Calculator deltaE2000Calculator;
        private readonly IColorimetryEngine colorimetryEngine;
        private readonly IStandardRepository standardRepository;
        private readonly IColormatchTemplateFactory colormatchTemplateFactory;
        private readonly ISubstrateRepository substrateRepository;
        private readonly IFormulationService formulationService;
        private readonly IFolderRepository folderRepository;
        private readonly ISettingsRepository settingsRepository;
        private readonly IRecipeSuggestionBizService recipeSuggestionBizService;
        private readonly ISampleFactory sampleFactory;
        private readonly ISolidRecipeFactory solidRecipeFactory;
        private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
        private readonly IEvmeriaControlOldRecipeDeleteService evmeriaControlOldRecipeDeleteService;
        private readonly IObjectFactory objectFactory;
        private readonly IIngredientCombiListRepository ingredientCombiListRepository;
        private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;

        /// <summary>
        /// Paths and penalty weights are read once from the settings cache in the constructor and
        /// are readonly. A settings change only reaches handlers created afterwards.
        /// </summary>
        private readonly string recipeDestinationPathOverride;
        private readonly string recipeSavePathSchemaOverride;
        /// <summary>
        /// Age limit in days for the background deletion started on each request. Any negative
        /// value turns deletion off. Zero is not negative, so it is passed on as a zero TimeSpan.
        /// </summary>
        private readonly int numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted;
        /// <summary>
        /// These three weights are handed to every RecipeWithPenaltyAndInfo built in the ranking.
        /// Its WeightedPenalty is what DoRecipeCorrectionRankingAndCut sorts by, lowest first.
        /// </summary>
        private readonly double deltaEPenaltyWeighting;
        private readonly double metamerismPenaltyWeighting;
        private readonly double batchAdditionPenaltyWeighting;

        public EvmeriaControlCorrectRecipeRequestHandler(IEvmeriaControlCxF3RequestReader evmeriaControlCxF3RequestReader, 
            IResultRepository resultRepository,
            IColibriLoggerSingleton logger,
            IEvmeriaControlCxF3AnswerCreator evmeriaControlCxF3AnswerCreator,
            IRecipeCorrector recipeCorrector,
            IRecipeSequenceFactory recipeFactory,
            IRecipeCalcAnswerSaver recipeCalcAnswerSaver,
            IRecipeRepository recipeRepository,
            IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository,
            ISampleRepository sampleRepository,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IColorDifferenceCalculator colorDifferenceCalculator,
            IStandardRepository standardRepository,
            IColormatchTemplateFactory colormatchTemplateFactory,
            ISubstrateRepository substrateRepository,
            IFormulationService formulationService,
            IFolderRepository folderRepository,
            IDeltaE2000Calculator deltaE2000Calculator,
            ISettingsRepository settingsRepository,
            ISampleFactory sampleFactory,
            ISolidRecipeFactory solidRecipeFactory,
            IRecipeSuggestionBizService recipeSuggestionBizService,
            IColorimetryEngine colorimetryEngine,
            IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
            IEvmeriaControlOldRecipeDeleteService evmeriaControlOldRecipeDeleteService,
            IEvmeriaControlSettingsCache evmeriaControlSettingsCache,
            IEvmeriaControlConfig evmeriaControlConfig,
            IObjectFactory objectFactory,
            IIngredientCombiListRepository ingredientCombiListRepository,
            IStdIlluminantObserverMapper stdIlluminantObserverMapper
        )
        {
            this.evmeriaControlCxF3RequestReader = evmeriaControlCxF3RequestReader;
            this.resultRepository = resultRepository;
            this.logger = logger;
            this.evmeriaControlCxF3AnswerCreator = evmeriaControlCxF3AnswerCreator;
            this.recipeCorrector = recipeCorrector;
            this.recipeFactory = recipeFactory;
            this.recipeCalcAnswerSaver = recipeCalcAnswerSaver;
            this.recipeRepository = recipeRepository;
            this.ingredientUserGroupPriceRepository = ingredientUserGroupPriceRepository;
            this.sampleRepository = sampleRepository;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.colorDifferenceCalculator = colorDifferenceCalculator;
            this.standardRepository = standardRepository;
            this.colormatchTemplateFactory = colormatchTemplateFactory;
            this.substrateRepository = substrateRepository;
            this.formulationService = formulationService;
            this.folderRepository = folderRepository;
            this.deltaE2000Calculator = deltaE2000Calculator;
            this.settingsRepository = settingsRepository;
            this.sampleFactory = sampleFactory;
            this.solidRecipeFactory = solidRecipeFactory;
            this.recipeSuggestionBizService = recipeSuggestionBizService;
            this.colorimetryEngine = colorimetryEngine;
            this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
            this.evmeriaControlOldRecipeDeleteService = evmeriaControlOldRecipeDeleteService;
            this.objectFactory = objectFactory;
            this.ingredientCombiListRepository = ingredientCombiListRepository;
            this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;

            // Runs before any value is read from evmeriaControlSettingsCache below.
            evmeriaControlConfig.WriteToCache();

            // Missing settings fall back to defaults: empty strings for the path override and the
            // save path schema, 30 days, and weights of 100, 50 and 5 for delta, metamerism and
            // batch addition.
            recipeDestinationPathOverride = evmeriaControlSettingsCache.RecipeDestinationPathOverride ?? "";
            logger.DebugFormat("Configuration of the recipe destination path: '{0}'.", recipeDestinationPathOverride);

            recipeSavePathSchemaOverride = evmeriaControlSettingsCache.RecipeSavePathSchemaOverride ?? "";
            logger.DebugFormat("Override of the recipe save path: '{0}'.", recipeSavePathSchemaOverride);

            numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted = evmeriaControlSettingsCache.NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted ?? 30;
            logger.DebugFormat("Number of days when a recipe is considered as 'old' and can be deleted: '{0}'.", numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted);

            deltaEPenaltyWeighting = evmeriaControlSettingsCache.DeltaEPenaltyWeighting ?? 100;
            logger.DebugFormat("DeltaEPenaltyWeighting '{0}'.", deltaEPenaltyWeighting);

            metamerismPenaltyWeighting = evmeriaControlSettingsCache.MetamerismPenaltyWeighting ?? 50;
            logger.DebugFormat("MetamerismPenaltyWeighting '{0}'.", metamerismPenaltyWeighting);

            batchAdditionPenaltyWeighting = evmeriaControlSettingsCache.BatchAdditionPenaltyWeighting ?? 5;
            logger.DebugFormat("BatchAdditionPenaltyWeighting '{0}'.", batchAdditionPenaltyWeighting);
        }

        /// <summary>
        /// Only forwards to the internal method. That method catches every exception and writes an
        /// answer, so callers get an answer stream even for invalid requests.
        /// </summary>
        public async Task CorrectRecipeAsync(
            Stream evmeriaControlCxF3Request, 
            Stream evmeriaControlCxf3Answer, 
            IProgress<ProgressInformation> progress,
            CancellationToken cancellationToken = default)
        {
            await CorrectRecipeInternalAsync(evmeriaControlCxF3Request, evmeriaControlCxf3Answer, progress, cancellationToken).ConfigureAwait(false);
        }

        private async Task CorrectRecipeInternalAsync(Stream evmeriaControlCxF3Request, Stream evmeriaControlCxf3Answer, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            // The first report uses step 0 as both minimum and current step. The matching final
            // report in the finally block uses MaximumProgressStep as both current and total.
            progress?.Report(
                new ProgressInformation(
                    LiteralsResx.Started,
                    ProgressInfoType.Ok,
                    MinimumProgressStep,
                    MinimumProgressStep,
                    MaximumProgressStep));
            logger.DebugFormat("Start to process request at {0}.", DateTime.UtcNow);

            // Started before the request is read, so deletion is triggered even for requests that
            // then fail validation.
            TriggerOldRecipeDeletion(progress, cancellationToken);

            ColibriRequest? request = null;
            ColibriAnswer? answer = null;
            try
            {
                request = evmeriaControlCxF3RequestReader.CreateRequestFromStream(evmeriaControlCxF3Request, progress);

                logger.DebugFormat("Request from creator '{0}' and CreationDate '{1}' and Description '{2}' ", request.Creator, request.CreationDate, request.Description);

                // The checks below run in this order, and each throws EvmeriaException with its
                // own Error code. The EvmeriaException catch turns it into an answer holding just
                // that code and its details. The file type must match exactly, including case.
                if (request.FileType != "ColibriRequest")
                {
                    throw new EvmeriaException(Error.FileTypeNotColibriRequest,
                        $"Wrong '{nameof(request.FileType)}' tag, expected 'ColibriRequest', but got '{request.FileType}'.");
                }

                // At least one of the two ids is required. When both are set, the recipe id wins
                // and the fine correction path runs.
                if (request.ColibriRecipeId == Guid.Empty && request.TemplateOid == Guid.Empty)
                {
                    throw new EvmeriaException(Error.NoTemplateIdAndNoRecipeId,
                        $"Missing mandatory '{nameof(request.ColibriRecipeId)}'/'TemplateId' tags, we need one of them!");
                }

                if (string.IsNullOrWhiteSpace(request.JobId))
                {
                    throw new EvmeriaException(Error.NoJobId, "Missing Job ID.");
                }

                if (string.IsNullOrWhiteSpace(request.JobName))
                {
                    throw new EvmeriaException(Error.NoJobName, "Missing Job name.");
                }

                // Zero passes this check. With zero requested, the ranking cut returns an empty
                // list.
                if (request.NumRecipes < 0)
                {
                    throw new EvmeriaException(Error.NumberOfRecipesOutsideAgreedLimit, 
                        $"Number of recipes agreed is > 0 but was {request.NumRecipes}.");
                }

                if (request.DeltaType == null)
                {
                    throw new EvmeriaException(Error.UnknownDeltaType,
                        $"Unknown DeltaType: '{request.DeltaType}'");
                }

                // A missing unit is treated as Percent, and any other unit is rejected here for
                // the trial and below for the target. GetDataAsync multiplies both thickness
                // values by the colorant set's default thickness.
                EvmeriaControlThickness samplePhysicalThicknessUnit = request.PhysicalSampleThicknessUnit ?? EvmeriaControlThickness.Percent;
                if (samplePhysicalThicknessUnit != EvmeriaControlThickness.Percent)
                {
                    throw new EvmeriaException(Error.InvalidThicknessUnit, 
                        $"Only '{EvmeriaControlThickness.Percent.XmlId}' is supported but was '{samplePhysicalThicknessUnit.XmlId}' for trail.");
                }
                
                EvmeriaControlThickness sampleStandardThicknessUnit = request.StandardSampleThicknessUnit ?? EvmeriaControlThickness.Percent;
                if (sampleStandardThicknessUnit != EvmeriaControlThickness.Percent)
                {
                    throw new EvmeriaException(Error.InvalidThicknessUnit,
                        $"Only thickness '{EvmeriaControlThickness.Percent.XmlId}' is supported but was '{sampleStandardThicknessUnit.XmlId}' for target.");
                }

                // Fine Correction
                if (request.ColibriRecipeId != Guid.Empty)
                {
                    answer = await CorrectionViaExistingRecipeAsync(request, progress, cancellationToken).ConfigureAwait(false);
                }
                else // Coarse Correction
                {
                    answer = await CorrectionViaCombinatoricsAsync(request, progress, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (SpectrumFormatException spectrumFormatException)
            {
                // Spectrum format problems from either correction path are reported as
                // incompatible spectral data in target, trial or substrate. The original message
                // is kept as the details.
                logger.Error("SpectrumFormatException", spectrumFormatException);
                answer = HandleCommonError(
                    new EvmeriaException(Error.IncompatibleSpectralDataInTargetOrTrialOrSubstrate,
                        spectrumFormatException.Message), 
                    request);
            }
            catch (EvmeriaException evmeriaException)
            {
                answer = HandleCommonError(evmeriaException, request);
            }
            catch (Exception exception)
            {
                // Any other exception, including cancellation and NotImplementedException, becomes
                // a FatalError answer. If the request could not even be read, job id and name are
                // '<?>'. The answer then carries the global illuminant and observer.
                logger.Error("Error during correction.", exception);
                answer = new ColibriAnswer(
                    request?.JobId ?? "<?>",
                    request?.JobName ?? "<?>",
                    ColorimetryGlobals.Illuminant,
                    ColorimetryGlobals.Observer,
                    [Error.FatalError],
                    [new SystemInfo(exception.Message)]);
            }
            finally
            {
                // The try block and every catch above assign answer. The stream therefore receives
                // either the result or an error answer, and the final progress report comes after
                // the write.
                evmeriaControlCxF3AnswerCreator.WriteStream(evmeriaControlCxf3Answer, answer);
                logger.DebugFormat("Finished request processing at {0}.", DateTime.UtcNow);
                progress?.Report(new ProgressInformation(LiteralsResx.Finished, ProgressInfoType.Done, MinimumProgressStep, MaximumProgressStep, MaximumProgressStep));
            }
        }

        private void TriggerOldRecipeDeletion(IProgress<ProgressInformation> progress,
            CancellationToken cancellationToken)
        {
            // A negative day count disables deletion and only logs. Zero or more starts the
            // deletion with that many days as the age limit.
            if (numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted < 0)
            {
                logger.DebugFormat("Deleting of old recipes is disabled because the number of days is less than zero: '{0}'.", numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted);
                return;
            }

            // The returned task is discarded, so the request continues without waiting for
            // deletion. The deletion shares the request's progress reporter and cancellation
            // token.
            _ = Task.Run( () =>
            {
                return evmeriaControlOldRecipeDeleteService.DeleteOldRecipesAsync(TimeSpan.FromDays(numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted), progress, cancellationToken);
            },
            cancellationToken);
        }

        private ColibriAnswer HandleCommonError(EvmeriaException evmeriaException, ColibriRequest? request)
        {
            // Logged at debug level, unlike the generic catch, which logs at error level. The
            // answer carries the single error code, with its details as system info.
            logger.Debug("EvmeriaException during correction.", evmeriaException);
            ColibriAnswer answer;
            answer = new ColibriAnswer(
                request?.JobId ?? "<?>",
                request?.JobName ?? "<?>",
                ColorimetryGlobals.Illuminant,
                ColorimetryGlobals.Observer,
                [evmeriaException.Error],
                [new SystemInfo(evmeriaException.Details)]);
            return answer;
        }

        private async Task<ColibriAnswer> CorrectionViaExistingRecipeAsync(ColibriRequest request, IProgress<ProgressInformation> progress,
            CancellationToken cancellationToken)
        {
            // CalculateInitialDeltas and the ranking helpers take ConcurrentBag, so the same bag
            // type is used here even though this path corrects only one row.
            ConcurrentBag<Warning> warnings = [];
            ConcurrentBag<SystemInfo> systemInfos = [];

            List<RecipeWithPenaltyAndInfo> loadedReturnRecipes = [];

            // Declared outside the try so that the catch can name the predicted sample. They stay
            // empty and Guid.Empty when the failure happens before they are set.
            Guid predictedSampleOid = Guid.Empty;
            string predictedSampleName = "";
            try
            {
                Guid recipeOid = request.ColibriRecipeId;
                Recipe? recipe = await recipeRepository.GetSingleAsync(recipeOid, cancellationToken).ConfigureAwait(false);

                if (recipe == null)
                {
                    throw new EvmeriaException(Error.RecipeNotFoundOnDatabase,
                        $"Not found: RecipeOid = '{recipeOid}'");
                }

                // The colorant set comes from the recipe's last sequence, using Guid.Empty when
                // that sequence names none. The lookup result may be null and is passed on as is.
                ColorantSet? colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(recipe.LastSequenceResult.ColorantSetOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);

                // Saves the request's substrate, trial and standard, then returns them reloaded
                // from the repositories, with thickness scaled and defaulted.
                TemplateDataForCalculation templateDataForCalculation = await GetDataAsync(request, colorantSet, cancellationToken).ConfigureAwait(false);

                Result previousRow = recipe.LastSequenceResult;

                Sample physicalSample = templateDataForCalculation.PhysicalSample;
                Substrate substrate = templateDataForCalculation.Substrate;
                // The request substrate is attached to the reloaded trial before any difference is
                // measured.
                physicalSample.SetSubstrate(substrate);

                // Trial-to-target difference under the first light of the previous sequence, in
                // the requested delta type. The ranking later uses it as the ceiling that a
                // corrected prediction must not exceed.
                double initialDelta = CalculateInitialDeltas(
                    previousRow,
                    physicalSample,
                    templateDataForCalculation.Standard,
                    substrate,
                    warnings,
                    request.DeltaType!);

                // Stored for the RecipeCalculationErrorException catch, which names this
                // prediction in its system info.
                predictedSampleOid = previousRow.PredictedSample.Oid;
                predictedSampleName = previousRow.PredictedSample.Name;

                // This is important because we calculate the recipe for our current physical sample which is different from the former targeted sample!
                CopySolidRecipe(previousRow.PredictedSample, physicalSample);

                // The new sequence is derived from the previous one, but with the current trial as
                // its physical sample.
                Result nextRow = recipeFactory.CreateNextSequence(previousRow, physicalSample);

                // We use correct recipe for thickness
                nextRow.FormulationParameters.UseThicknessDefinition = false;

                // The request standard becomes both standard and target of the new sequence, so
                // the correction aims at the target measured now rather than the earlier one.
                nextRow.SetStandardSample(templateDataForCalculation.Standard);
                nextRow.SetTargetSample(templateDataForCalculation.Standard);
                colormatchTemplateFactory.SetSubstrate(nextRow, substrate);
                nextRow.SetColorantSet(colorantSet);

                Sample destinationPredictedSample = sampleFactory.Clone(previousRow.PredictedSample);
              
                string currentRecipeFolderPath = await folderRepository.GetFolderPathAsync(previousRow.FolderOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);

                // Cost and tint strength groups come from the current user's group settings. An
                // empty group oid yields an empty list without a repository call.
                GroupSettings defaultGroupSettings = await settingsRepository.LoadGroupSettingsForCurrentUserAsync(cancellationToken).ConfigureAwait(false);

                IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices = await TryGetIngredientPricesAsync(defaultGroupSettings.CostGroupOid, cancellationToken).ConfigureAwait(false);
                IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors = await TryGetConcentrationFactorsAsync(defaultGroupSettings.TintStrengthGroupOid, cancellationToken).ConfigureAwait(false);

                // Empty when the new sequence's combinatorics parameters name no exclude list.
                IngredientCombiList ingredientCombiExcludeLists = await TryGetIngredientCombiExcludeListsAsync(cancellationToken, nextRow);

                // First() throws when the trial has no measurement or no over-white spectrum.
                // GetDataAsync has already rejected a reloaded trial without either.
                SpectrumCondition spectrumConditionsOfPhysicalSample = physicalSample.Measurements.First().SpectraOverWhite.First()
                    .SpectrumCondition;

                // The substrate already on the new sequence's target sample is passed as the
                // substrate, and the request substrate as the trial's substrate. On return, the
                // corrected prediction is saved and linked through PredictedSampleOid.
                await CorrectResultRowAsync(colorantSet, nextRow, nextRow.TargetSample.Substrate,
                    substrate, spectrumConditionsOfPhysicalSample,  ingredientPrices, concentrationFactors, ingredientCombiExcludeLists, progress, cancellationToken)
                    .ConfigureAwait(false);

                // Sample references are cleared before the row is saved. The prediction was
                // already saved and linked by oid, and the target sample is saved on its own just
                // below before it is cleared too.
                nextRow.PredictedSample = null!;
                nextRow.PhysicalSample = null!;
                nextRow.StandardSample = null!;

                await sampleRepository.SaveAsync(nextRow.TargetSample, cancellationToken)
                    .ConfigureAwait(false);

                nextRow.TargetSample = null!;

                // Passes an empty save schema. A row that is not the first sequence is saved by
                // SaveResultRowAsync under its own name and folder, without using either path.
                await SaveResultRowAsync(templateDataForCalculation.Standard, previousRow.Oid, currentRecipeFolderPath, String.Empty, nextRow, progress, cancellationToken).ConfigureAwait(false);

                GetIlluminantAndObserver(nextRow, out StdObserver stdObserver, out StdIlluminant stdIlluminant);
                logger.DebugFormat("Illuminant: '{0}', Observer: '{1}'.", stdIlluminant.Illuminant, stdObserver.Observer);

                // The ranking reloads the recipe by its own oid after the new sequence has been
                // saved. It then measures the reloaded recipe against initialDelta.
                Guid[] returnRecipeOids = [recipeOid];
                loadedReturnRecipes.AddRange(await LoadAndPrepareRecipesForResponseAsync(returnRecipeOids, colorantSet, 
                    initialDelta, request.DeltaType!, request.NumRecipes, warnings, cancellationToken).ConfigureAwait(false));

                // Nothing survived the ranking, so the request is retried as a combinatorics
                // correction with the recipe id set as template override. If that also returns
                // nothing, CorrectionNotPossibleException is thrown; this method does not catch
                // it, so it reaches the request-level handlers.
                if (loadedReturnRecipes.Count == 0)
                {
                    progress?.Report(new ProgressInformation(LiteralsResx.BATCH_CORRECTION_NOT_POSSIBLE));
                    logger.Debug("Correction is not possible - trying correction via combinatorics.");
                    
                    request.TemplateOidOverride = request.ColibriRecipeId;
                    ColibriAnswer answerFromCombinatorics = await CorrectionViaCombinatoricsAsync(request, progress, cancellationToken);
                    // Only the recipes are taken from the combinatorics answer. Its warnings and
                    // system infos are not merged into this method's bags.
                    loadedReturnRecipes.AddRange(answerFromCombinatorics.Recipes);

                    if (loadedReturnRecipes.Count == 0)
                    {
                        throw new CorrectionNotPossibleException();
                    }
                }
            }
            catch (RecipeCalculationErrorException recipeCalculationErrorException)
            {
                // A calculation error becomes a CorrectionNotPossible warning plus a system info.
                // The answer is still built below with whatever recipes were loaded, possibly
                // none, in which case ImproveWarnings adds NoRecipesFound.
                warnings.Add(Warning.CorrectionNotPossible);
                systemInfos.Add(
                    new SystemInfo($"RecipeCalculationErrorException '{recipeCalculationErrorException.Message}' during correction of predicted sample ({predictedSampleOid})."));
                logger.DebugFormat("RecipeCalculationError during correction for predicted Sample '{1}' ({2}) at {0}.",
                    DateTime.UtcNow,
                    predictedSampleName,
                    predictedSampleOid);
            }

            // Uses the global illuminant and observer, whereas the combinatorics path reports
            // those of the template's first light. An empty oid list is passed because
            // ImproveWarnings only uses its count for logging.
            return new ColibriAnswer(
                request.JobId!,
                request.JobName!,
                ColorimetryGlobals.Illuminant,
                ColorimetryGlobals.Observer,
                ImproveWarnings(loadedReturnRecipes, [], [..warnings]),
                ImproveSystemInfos(loadedReturnRecipes, [..systemInfos]),
                loadedReturnRecipes);
        }

        private async Task<IngredientCombiList> TryGetIngredientCombiExcludeListsAsync(CancellationToken cancellationToken, Result nextRow)
        {
            // Returns an empty list, never null, when the row names no exclude list or the
            // repository finds none for that oid.
            IngredientCombiList ingredientCombiExcludeLists = new IngredientCombiList();
            if (nextRow.CombinatoricsParameters.IngredientCombiListData?.ExcludeListOid is { } excludeListOid)
            {
                ingredientCombiExcludeLists = (await ingredientCombiListRepository.GetByFilterAsync(
                    new IngredientCombiListFilterSet([excludeListOid]), cancellationToken)).FirstOrDefault() ?? new IngredientCombiList();
            }

            return ingredientCombiExcludeLists;
        }

        private async Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetIngredientPricesAsync(Guid costGroupOid, CancellationToken cancellationToken)
        {
            // An empty cost group oid skips the repository and returns an empty list. Otherwise
            // the loaded entries are copied into a new list.
            IReadOnlyList<Ingredient_UserGroup_Price>? ingredientPrices = costGroupOid != Guid.Empty
                ? new List<Ingredient_UserGroup_Price>(await ingredientUserGroupPriceRepository
                    .LoadByUserGroupForNavigationAsync(costGroupOid, cancellationToken)
                    .ConfigureAwait(false))
                : [];
            return ingredientPrices;
        }

        private async Task<IReadOnlyList<Ingredient_UserGroup_Price>> TryGetConcentrationFactorsAsync(Guid tintStrengthGroupOid, CancellationToken cancellationToken)
        {
            // Same rule as for prices: Guid.Empty gives an empty list without a repository call.
            IReadOnlyList<Ingredient_UserGroup_Price>? concentrationFactors = tintStrengthGroupOid != Guid.Empty
                ? new List<Ingredient_UserGroup_Price>(await ingredientUserGroupPriceRepository
                    .LoadByUserGroupForNavigationAsync(tintStrengthGroupOid, cancellationToken)
                    .ConfigureAwait(false))
                : [];
            return concentrationFactors;
        }

        private static void GetIlluminantAndObserver(Result result, out StdObserver stdObserver, out StdIlluminant stdIlluminant)
        {
            // Both values come from the first light only. First() throws InvalidOperationException
            // when the calculation parameters hold no light.
            stdObserver = result.CalculationParameters.Lights.First().GetStdObserver();
            stdIlluminant = result.CalculationParameters.Lights.First().GetStdIlluminant();
        }

        private async Task<ColibriAnswer> CorrectionViaCombinatoricsAsync(
            ColibriRequest request, 
            IProgress<ProgressInformation> progress,
            CancellationToken cancellationToken)
        {
            ConcurrentBag<Warning> warnings = [];
            ConcurrentBag<SystemInfo> systemInfos = [];

            // Read from the request here. The fine path sets TemplateOidOverride on the request
            // before falling back to this method.
            Guid colormatchTemplateOid = request.TemplateOid;

            (CombinatoricsOutputData? combinatoricsOutputData, double initialDifference) =
                await DoCombinatoricsCalculationsAsync(colormatchTemplateOid, request, warnings, progress, cancellationToken).ConfigureAwait(false);

            // Illuminant and observer for every answer from this path come from the template's
            // first light.
            GetIlluminantAndObserver(combinatoricsOutputData.TemplateRow, out StdObserver stdObserver, out StdIlluminant stdIlluminant);

            // Without first-shot predictions there is nothing to correct. The answer then carries
            // the collected warnings plus CouldNotCalculateAnyFirstShotRecipes, and no recipes.
            if (combinatoricsOutputData.FirstShotIntermediateResults.Count == 0)
            {
                logger.Debug("Could not calculate any first shot recipes.");
                warnings.Add(Warning.CouldNotCalculateAnyFirstShotRecipes);
                return new ColibriAnswer(
                    request.JobId!,
                    request.JobName!,
                    stdIlluminant,
                    stdObserver,
                    [..warnings],
                    [..systemInfos],
                    []);
            }

            Sample[] predictedSamples = combinatoricsOutputData.FirstShotIntermediateResults.Select(ir => ir.Recipe.PredictedSample).ToArray();

            // Null price and factor groups make DoCorrectionAsync work with empty lists. The
            // template target's substrate is passed both as the substrate and as the trial's
            // substrate.
            List<Guid> returnRecipeOids = await DoCorrectionAsync(predictedSamples,
                request.PhysicalSample,
                request.Standard,
                null,
                null,
                combinatoricsOutputData.TemplateRow,
                combinatoricsOutputData.TemplateRow.TargetSample.Substrate,
                combinatoricsOutputData.TemplateRow.TargetSample.Substrate,
                combinatoricsOutputData.ColorantSet,
                combinatoricsOutputData.DestinationFolderPath,
                combinatoricsOutputData.RecipeSavePathSchema,
                warnings,
                systemInfos, 
                progress, cancellationToken).ConfigureAwait(false);

            // The ranking compares each corrected prediction with the trial-to-target difference
            // measured before the combinatorics ran.
            List<RecipeWithPenaltyAndInfo> loadedReturnRecipes = await LoadAndPrepareRecipesForResponseAsync(returnRecipeOids, 
                combinatoricsOutputData.ColorantSet, 
                initialDifference, 
                request.DeltaType!, 
                request.NumRecipes, 
                warnings, 
                cancellationToken).ConfigureAwait(false);

            return new ColibriAnswer(
                request.JobId!,
                request.JobName!,
                stdIlluminant,
                stdObserver,
                ImproveWarnings(loadedReturnRecipes, returnRecipeOids, [..warnings]), 
                ImproveSystemInfos(loadedReturnRecipes, [..systemInfos]),
                loadedReturnRecipes);
        }

        private IReadOnlyList<Warning> ImproveWarnings(
            IReadOnlyCollection<RecipeWithPenaltyAndInfo> loadedReturnRecipes, 
            IReadOnlyCollection<Guid> returnRecipeOids,
            List<Warning> warnings)
        {
            // Each returned recipe's own warnings are merged. The loop stops at the first recipe
            // whose predicted sample has an InkFilmThicknessWarning key in SeWarning, so the
            // anilox roller warning is added at most once.
            foreach (RecipeWithPenaltyAndInfo recipe in loadedReturnRecipes)
            {
                warnings.AddRange(recipe.Warnings);

                KeyValuePairs se = KeyValuePairs.FromSerialString(recipe.Recipe.LastSequenceResult.PredictedSample.SeWarning);
                if (se.Count != 0 && se.GetKeyList().Contains("InkFilmThicknessWarning"))
                {
                    warnings.Add(Warning.ThicknessTooLowChangeAniloxRoller);
                    break;
                }
            }

            // An empty result adds NoRecipesFound. Otherwise CorrectionNotPossible is removed,
            // because it may have come from a single failed prediction while other recipes
            // succeeded.
            if (loadedReturnRecipes.Count == 0)
            {
                logger.DebugFormat("Could not find any valid batch corrections from a total of '{0}' recipes.", returnRecipeOids.Count);
                warnings.Add(Warning.NoRecipesFound);
            }
            else
            {
                // We remove the warning here if there are other good recipes
                warnings = new List<Warning>(warnings.Where(w => w.Code != Warning.CorrectionNotPossible.Code));
            }

            // Deduplicates by Code, keeping the first warning seen for each code, then sorts by
            // Priority from high to low. Codes 5, 5 and 7 with priorities 1, 1 and 3 give 7 first,
            // then one 5.
            Dictionary<int, Warning> warningsDict = new();
            foreach (Warning newWarning in warnings)
            {
                if (!warningsDict.ContainsKey(newWarning.Code))
                {
                    warningsDict.Add(newWarning.Code, newWarning);
                }
            }

            List<Warning> warningsBySeverity = warningsDict.Values.OrderByDescending(i => i.Priority).ToList();
            return warningsBySeverity;
        }

        /// <summary>
        /// Adds one system info per returned recipe whose predicted sample carries serialized SE
        /// warnings, with the sample oid and the warning pairs. The passed list is changed in place
        /// and returned.
        /// </summary>
        private static List<SystemInfo> ImproveSystemInfos(
            IReadOnlyCollection<RecipeWithPenaltyAndInfo> loadedReturnRecipes, 
            List<SystemInfo> systemInfos)
        {
            foreach (RecipeWithPenaltyAndInfo recipe in loadedReturnRecipes)
            {
                KeyValuePairs se = KeyValuePairs.FromSerialString(recipe.Recipe.LastSequenceResult.PredictedSample.SeWarning);
                if (se.Count != 0)
                {
                    systemInfos.Add(
                        new SystemInfo($"Sample ({recipe.Recipe.LastSequenceResult.PredictedSample.Oid}) SE warnings:{se}"));
                }
            }

            return systemInfos;
        }

        private async Task<Tuple<CombinatoricsOutputData, double>> DoCombinatoricsCalculationsAsync(
            Guid colormatchTemplateOid, 
            ColibriRequest request,
            ConcurrentBag<Warning> warnings,
            IProgress<ProgressInformation>? progress,
            CancellationToken cancellationToken)
        {
            // Reports step 1 while the template, colorant set and request data are loaded.
            progress?.Report(new ProgressInformation(LiteralsResx.LOADING, ProgressInfoType.Ok, MinimumProgressStep,
                InitialLoadingProgressStep, MaximumProgressStep));

            // A missing template raises EvmeriaException with TemplateNotFound.
            Result template = await LoadTemplateAsync(colormatchTemplateOid, cancellationToken).ConfigureAwait(false);

            // Guid.Empty is used when the template names no colorant set.
            ColorantSet colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(
                    template.ColorantSetOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);

            // Get physical sample and standard
            TemplateDataForCalculation templateData = await GetDataAsync(request, colorantSet, cancellationToken).ConfigureAwait(false);

            Sample? physicalSample = templateData.PhysicalSample;
            Standard? standard = templateData.Standard;
            Substrate? substrate = templateData.Substrate;

            // The template's target takes the standard's thickness, already scaled and defaulted
            // by GetDataAsync. The thickness definition is switched off here, as it is on the new
            // sequence in the fine path.
            template.TargetSample.Thickness = standard.Thickness;
            template.FormulationParameters.UseThicknessDefinition = false; // Done here!

            // Measured before combinatorics and returned with its output. The ranking later uses
            // it as the ceiling for each corrected prediction.
            double initialDifference = CalculateInitialDeltas(template, physicalSample, standard, substrate, warnings, request.DeltaType!);

            // Do intermediate results calculation
            progress?.Report(new ProgressInformation(
                $"'{LiteralsResx.CalculateRecipe}' | '{request.JobName}' | '{request.JobId}'",
                ProgressInfoType.Ok,
                MinimumProgressStep,
                FirstShotProgressStep,
                MaximumProgressStep));

            // The requested recipe count, the delta type and both configured path overrides are
            // forwarded to the combinatorics service.
            CombinatoricsOutputData combinatoricsOutputData = await recipeSuggestionBizService.DoCombinatoricsCalculationsAsync(
                template,
                physicalSample,
                standard,
                substrate,
                request.NumRecipes,
                true,
                request.DeltaType!.DeltaTypeEnum,
                recipeDestinationPathOverride, 
                recipeSavePathSchemaOverride,
                cancellationToken).ConfigureAwait(false);

            // Checked after combinatorics, so the warnings are added even when no first shot is
            // found.
            AddTemplateSettingWarningIfRequired(warnings, template);

            return new Tuple<CombinatoricsOutputData, double>(combinatoricsOutputData, initialDifference);
        }

        private static void AddTemplateSettingWarningIfRequired(ConcurrentBag<Warning> warnings, Result template)
        {
            // A SixFlux engine model adds Only6Flux. A template with no ingredient marked Pot3,
            // including one with no ingredients at all, adds LessThanThreePots.
            if (template.CalculationParameters.GetScientificEngineModel() == ScientificEngineModel.SixFlux)
            {
                warnings.Add(Warning.Only6Flux);
            }

            if (!template.CombinatoricsParameters.Ingredients.Any(i => i.Pot3))
            {
                warnings.Add(Warning.LessThanThreePots);
            }
        }

        private async Task<TemplateDataForCalculation> GetDataAsync(ColibriRequest request, IColorantSetPreview colorantSet, CancellationToken cancellationToken)
        {
            // Substrate, trial and target are each saved and then read back. All later steps work
            // on the reloaded objects, not on the request instances.
            Substrate substrateToBeSaved = request.Substrate ??
                                throw new EvmeriaException(Error.NoSubstrate, "Missing substrate.");

            await substrateRepository.SaveAsync(substrateToBeSaved, cancellationToken).ConfigureAwait(false);
            Substrate substrateFromDatabase = await substrateRepository.GetSingleAsync(substrateToBeSaved.Oid, cancellationToken).ConfigureAwait(false);
            // Only the first measurement's first over-white spectrum is checked. A missing
            // spectrum and missing spectral data both raise NoSpectralValuesForSubstrate.
            OverwhiteSpectrum substrateSpectrum = substrateFromDatabase.Measurements.FirstOrDefault()?.SpectraOverWhite.FirstOrDefault() ??
                                    // ReSharper disable once LocalizableElement
                                    throw new EvmeriaException(Error.NoSpectralValuesForSubstrate, "Missing spectrum for substrate.");

            double[] substratePhysicalSpectralData = substrateSpectrum.SpectralData ??
                                                     // ReSharper disable once LocalizableElement
                                                     throw new EvmeriaException(Error.NoSpectralValuesForSubstrate, "Missing spectrum for substrate.");

            // The trial arrives as a Standard, but it is saved through the sample repository and
            // read back as a Sample.
            Standard trial = request.PhysicalSample ??
                // ReSharper disable once LocalizableElement
                             throw new EvmeriaException(Error.NoTrial, "No trial found.");

            // Assuming that once there is a value set for default thickness, and it is different from -1
            if (colorantSet.DefaultThickness != null)
            {
                // The request value is a factor of the colorant set's default thickness: 1.2 with
                // a default of 10 gives 12. Without a default thickness, the request value is not
                // applied, and whatever thickness the trial already carries is saved.
                trial.Thickness = request.PhysicalSampleThickness * colorantSet.DefaultThickness.Value;
            }
            await sampleRepository.SaveAsync(trial, cancellationToken).ConfigureAwait(false); // Save here to be able to not handle thickness below...
            Sample physicalSampleFromRequest = await sampleRepository.GetSingleAsync(trial.Oid, cancellationToken).ConfigureAwait(false);
            
            // These spectral data variables serve as presence checks. A missing first over-white
            // spectrum, or one without data, raises NoSpectralValuesForTrial.
            OverwhiteSpectrum overWhiteTrialSpectra = physicalSampleFromRequest.Measurements.FirstOrDefault()?.SpectraOverWhite.FirstOrDefault() ??
                                // ReSharper disable once LocalizableElement
                                throw new EvmeriaException(Error.NoSpectralValuesForTrial, "No spectrum for trial.");

            double[] trialSpectralData = overWhiteTrialSpectra.SpectralData ??
                        // ReSharper disable once LocalizableElement
                        throw new EvmeriaException(Error.NoSpectralValuesForTrial, "No spectrum for trial.");

            if (overWhiteTrialSpectra.OverblackSpectrum != null)
            {
                throw new NotImplementedException("Overblack-Spectrum of physical sample not implemented!");
            }

            // The target is checked before saving, unlike the trial. A missing first over-white
            // spectrum or missing data raises NoSpectralValuesForTarget.
            Standard target = request.Standard ??
                              // ReSharper disable once LocalizableElement
                              throw new EvmeriaException(Error.NoTarget, "No target.");
            OverwhiteSpectrum? overWhiteTargetSpectra = target.Measurements.FirstOrDefault()?.SpectraOverWhite
                .FirstOrDefault();

            double[] targetSpectralData = overWhiteTargetSpectra?.SpectralData ??
                // ReSharper disable once LocalizableElement
                        throw new EvmeriaException(Error.NoSpectralValuesForTarget, "No spectrum for target.");

            // Assuming that once there is a value set for default thickness, and it is different from -1
            if (colorantSet.DefaultThickness != null)
            {
                // Scaled the same way as the trial, from the request's standard thickness factor.
                target.Thickness = request.StandardSampleThickness * colorantSet.DefaultThickness.Value;
            }

            await standardRepository.SaveAsync(target, cancellationToken).ConfigureAwait(false);
            Standard standardFromRequest = await standardRepository.GetSingleAsync(target.Oid, cancellationToken).ConfigureAwait(false);

            // After reloading, a null thickness or one below 1e-7, such as zero, is replaced by
            // the default thickness, which may itself be null. The replacement is made on the
            // returned objects only and is not saved here.
            if (physicalSampleFromRequest.Thickness == null || physicalSampleFromRequest.Thickness < 1e-7)
            {
                logger.DebugFormat("The thickness '{0}' of the physical sample was below '{1}', this is invalid, we use the default thickness '{2}' of the ColorantSet.", physicalSampleFromRequest.Thickness, 1e-7, colorantSet.DefaultThickness);
                physicalSampleFromRequest.Thickness = colorantSet.DefaultThickness;
            }

            if (standardFromRequest.Thickness == null || standardFromRequest.Thickness < 1e-7)
            {
                logger.DebugFormat("The thickness '{0}' of the standard sample was below '{1}', this is invalid, we use the default thickness '{2}' of the ColorantSet.", standardFromRequest.Thickness, 1e-7, colorantSet.DefaultThickness);
                standardFromRequest.Thickness = colorantSet.DefaultThickness;
            }

            return new TemplateDataForCalculation(standardFromRequest, physicalSampleFromRequest, substrateFromDatabase);
        }

        private async Task<Result> LoadTemplateAsync(Guid colormatchTemplateOid, CancellationToken cancellationToken)
        {
            Result template = await resultRepository.GetSingleAsync(colormatchTemplateOid, cancellationToken).ConfigureAwait(false) ??
                              throw new EvmeriaException(Error.TemplateNotFound, $"Colormatch Template '{colormatchTemplateOid}' not found.");
            return template;
        }

        private double CalculateInitialDeltas(
            Result resultRow,
            AbstractSample physicalSample, 
            AbstractSample standard, 
            AbstractSample substrate,
            ConcurrentBag<Warning> warnings,
            EvmeriaControlDeltaType deltaType)
        {
            // All three Lab values use the illuminant and observer of the row's first light. Each
            // spectrum's bandpass state comes from its own spectrum condition, and is NotCorrected
            // when that condition is missing.
            GetIlluminantAndObserver(resultRow, out StdObserver stdObserver, out StdIlluminant stdIlluminant);

            double[] substrateSpectrum = substrate.Measurements.FirstOrDefault()?.SpectraOverWhite.FirstOrDefault()?.SpectralData ??
                                         throw new Exception("Missing substrate spectrum.");

            IColorCoordLabCh substrateIdx = colorCoordinateCalculator.LabChFromSpectrum(substrateSpectrum, stdIlluminant, stdObserver, substrate.Measurements.FirstOrDefault()!.SpectraOverWhite.First().SpectrumCondition?.GetBandpassCorrectedState() ?? BandpassCorrectedState.NotCorrected);

            // A substrate with L below 5 only adds DarkSubstrate, and the calculation continues.
            if (substrateIdx.L < 5)
            {
                warnings.Add(Warning.DarkSubstrate);
            }

            double[] trialSpectrum = physicalSample.Measurements.FirstOrDefault()?.SpectraOverWhite.FirstOrDefault()?.SpectralData ??
                                throw new Exception("Missing trial spectrum.");

            double[] targetSpectrum = standard.Measurements.FirstOrDefault()?.SpectraOverWhite.FirstOrDefault()?.SpectralData ??
                                      throw new Exception("Missing target spectrum.");

            IColorCoordLabCh trialIdx = colorCoordinateCalculator.LabChFromSpectrum(trialSpectrum, stdIlluminant, stdObserver, physicalSample.Measurements.FirstOrDefault()?.SpectraOverWhite.First().SpectrumCondition?.GetBandpassCorrectedState() ?? BandpassCorrectedState.NotCorrected);
                
            IColorCoordLabCh targetIdx = colorCoordinateCalculator.LabChFromSpectrum(targetSpectrum, stdIlluminant, stdObserver, standard.Measurements.FirstOrDefault()?.SpectraOverWhite.First().SpectrumCondition?.GetBandpassCorrectedState() ?? BandpassCorrectedState.NotCorrected);

            StdIlluminantObserver stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(stdIlluminant, stdObserver);
            IlluminantObserver illuminantObserver = stdIlluminantObserverMapper.ToCompute(stdIlluminantObserver);

            // The standard's coordinates go first and the trial's second, matching the order
            // GetColorDifference uses for target and prediction.
            double diff = DeltaEFromType(targetIdx, trialIdx, deltaType, illuminantObserver);

            logger.DebugFormat("Diff '{0}' between standard and sample is '{1}'.", deltaType.XmlValue, diff);
            
            // A difference above 10 in the requested delta type adds
            // LargeDeltaBetweenTargetAndSample but does not stop the correction.
            if (diff > 10)
            {
                warnings.Add(Warning.LargeDeltaBetweenTargetAndSample);
            }

            return diff;
        }

        private double DeltaEFromType(IColorCoordLabCh standard, IColorCoordLabCh sample, EvmeriaControlDeltaType deltaType, IlluminantObserver illuminantObserver)
        {
            // DeltaE uses the Lab/LCh difference calculator. DeltaE2000 first converts both
            // coordinates with the given illuminant and observer. Any other delta type throws
            // NotImplementedException, which the request-level handler turns into a FatalError
            // answer.
            if (deltaType == EvmeriaControlDeltaType.DeltaE)
            {
                return colorDifferenceCalculator.DeltaLabCH(standard, sample).DeltaE;
            }

            if (deltaType == EvmeriaControlDeltaType.DeltaE2000)
            {
                return deltaE2000Calculator.Calculate(standard.ToLabChDto(illuminantObserver), sample.ToLabChDto(illuminantObserver)).DeltaE2000;
            }

            throw new NotImplementedException();
        }

        private double IndexOfMetamerism(double[] standard, double[] sample, Result resultRow)
        {
            // Uses the observer of the first light and the first two non-null illuminants in light
            // order. A row whose lights are D65, A and F11 uses D65 and A only. A missing observer
            // or fewer than two illuminants returns 0 with a logged warning instead of an
            // exception.
            List<StdIlluminant> stdIlluminants = new List<StdIlluminant>();
            StdObserver? stdObserver = null;

            foreach (Light light in resultRow.CalculationParameters.Lights)
            {
                if (stdObserver == null)
                {
                    stdObserver = light.GetStdObserver();
                }

                StdIlluminant stdIlluminant = light.GetStdIlluminant();
                if (stdIlluminant != null)
                {
                    stdIlluminants.Add(stdIlluminant);
                }

                if (stdIlluminants.Count == 2)
                {
                    break;
                }
            }

            if (stdObserver == null)
            {
                logger.Warn("Cannot calculate Index of Metamerism, did not find Observer!");
                return 0;
            }

            if (stdIlluminants.Count < 2)
            {
                logger.Warn("Cannot calculate Index of Metamerism, did not find 2 Illuminants!");
                return 0;
            }

            StdIlluminant stdIlluminant1 = stdIlluminants[0];
            StdIlluminant stdIlluminant2 = stdIlluminants[1];
            if (stdIlluminant1 == null || stdIlluminant2 == null)
            {
                logger.Warn("Cannot calculate Index of Metamerism, Illuminants are null!");
                return 0;
            }

            // Both spectra are wrapped with the wildcard specular type and passed with an Unknown
            // bandpass state.
            double indexOfMetamerism = colorimetryEngine.IndexOfMetamerism(
                new ReadOnlyColibriSpectrum(standard, SpecularType.Wildcard),
                new ReadOnlyColibriSpectrum(sample, SpecularType.Wildcard),
                stdObserver,
                stdIlluminant1,
                stdIlluminant2, BandpassCorrectedState.Unknown);
            return indexOfMetamerism;
        }

        private async Task<List<RecipeWithPenaltyAndInfo>> LoadAndPrepareRecipesForResponseAsync(
            IReadOnlyCollection<Guid> returnRecipeOids,
            IColorantSetPreview colorantSet,
            double initialDelta,
            EvmeriaControlDeltaType deltaType,
            int numCorrectionRecipes,
            ConcurrentBag<Warning> warnings,
            CancellationToken cancellationToken)
        {
            // Recipes are loaded by a result filter on the given oids. The order they come back in
            // does not matter, because the ranking sorts them afterwards.
            IList<Recipe> returnRecipesLoaded = await recipeRepository.GetByFilterAsync(new ResultFilterSet(returnRecipeOids), cancellationToken).ConfigureAwait(false);
            List<Recipe> loadedReturnRecipes = new(returnRecipesLoaded);

            List<RecipeWithPenaltyAndInfo> goodRecipes = PrepareRecipesForRanking(initialDelta, colorantSet, deltaType, warnings, loadedReturnRecipes);
            List<RecipeWithPenaltyAndInfo> loadedReturnRecipesOrdered = DoRecipeCorrectionRankingAndCut(numCorrectionRecipes, goodRecipes);

            return loadedReturnRecipesOrdered;
        }

        private List<RecipeWithPenaltyAndInfo> PrepareRecipesForRanking(
            double initialDelta,
            IColorantSetPreview colorantSet, 
            EvmeriaControlDeltaType deltaType,
            ConcurrentBag<Warning> warnings,
            IReadOnlyCollection<Recipe> loadedReturnRecipes)
        {
            List<RecipeWithPenaltyAndInfo> goodRecipes = [];

            foreach (Recipe recipe in loadedReturnRecipes)
            {
                Sample predictedSample = recipe.LastSequenceResult.PredictedSample;
                Sample physicalSample = recipe.LastSequenceResult.PhysicalSample;

                // Each loaded recipe is recalculated as weight of total, with every amount set to
                // 100, before batch and batch addition are computed from its trial and predicted
                // sample. These changes are made to the loaded objects in memory.
                IPartialFormulation prc = formulationService.CreatePartialFormulation(colorantSet, recipe.LastSequenceResult.CalculationParameters.CoatingTypeEnum);

                recipe.LastSequenceResult.FormulationParameters.SetWeightMode(WeightMode.WeightOfTotal);
                recipe.LastSequenceResult.FormulationParameters.SetAllAmounts(100);
                formulationService.CalculateBatch(prc, recipe.LastSequenceResult);
                formulationService.CalculateBatchAddition(prc, physicalSample, predictedSample, recipe.LastSequenceResult.FormulationParameters);

                AmountType amountType = recipe.LastSequenceResult.GetAmountType();

                // Walks the solid recipes backwards so that RemoveAt does not skip the entry that
                // moves into the freed index.
                for (int index = predictedSample.SolidRecipes.Count - 1; index >= 0; index--)
                {
                    SolidRecipe solidRecipe = predictedSample.SolidRecipes[index];

                    // Varnish above the threshold adds a warning, but the recipe is kept.
                    if (solidRecipe.IngredientType == IngredientType.Varnish && 
                        solidRecipe.GetAddition(amountType.Enum) > ThresholdForVarnishAdditionWarning)
                    {
                        logger.WarnFormat("More than '{0}' of varnish has to be added for sample ({1})!", ThresholdForVarnishAdditionWarning, predictedSample.Oid);
                        warnings.Add(Warning.ALotOfVarnishAdditionNeeded);
                    }

                    // The negated comparison removes additions that are NaN, as well as those at
                    // or below 1e-8.
                    if (!(solidRecipe.GetAddition(amountType.Enum) > 1e-8))
                    {
                        logger.DebugFormat("Removing solid recipe '{0}' ({1}) because it has zero addition.", solidRecipe.IngredientName, solidRecipe.Oid);
                        predictedSample.SolidRecipes.RemoveAt(index);
                    }
                }

                // A prediction whose additions were all removed needs no addition and is left out
                // of the response.
                if (predictedSample.SolidRecipes.Count == 0)
                {
                    logger.DebugFormat("Predicted Sample '{0}' ({1}) removed because it has zero addition / empty solid recipe.", predictedSample.Name, predictedSample.Oid);
                    continue;
                }

                // Built from the ingredients left after zero additions were removed, so two
                // recipes that differ only in unused ingredients get the same key.
                string ingredientNamesHash = GetIngredientNamesHash(predictedSample);

                OverwhiteSpectrum predictedSampleSpectrum = predictedSample.Measurements.First().SpectraOverWhite.First();
                OverwhiteSpectrum targetSpectrum = recipe.LastSequenceResult.TargetSample.Measurements.First().SpectraOverWhite.First();

                // Difference between target and corrected prediction under the first light of the
                // last sequence, in the requested delta type.
                double finalDelta = GetColorDifference(recipe.LastSequenceResult, deltaType, targetSpectrum, predictedSampleSpectrum);

                // A recipe worse than the trial is skipped. With an initial 3.2 and a final 4.0 it
                // is dropped, while equal values keep it.
                if (initialDelta < finalDelta)
                {
                    logger.DebugFormat("'{0}' initial ({1}) is lower than DeltaE final ({2}). We skip recipe '{3}' ({4}).", deltaType.XmlValue, initialDelta, finalDelta, recipe.Name, recipe.Oid);
                    continue;
                }
                
                double indexOfMetamerism = IndexOfMetamerism(targetSpectrum.SpectralData!, predictedSampleSpectrum.SpectralData!, recipe.LastSequenceResult);

                // Sum of all additions in the last sequence's amount type. Above 300 the recipe is
                // dropped: additions of 120, 150 and 50 sum to 320.
                double totalAddition = predictedSample.SolidRecipes.Sum(i => i.GetAddition(amountType.Enum));

                if (totalAddition > 300)
                {
                    logger.DebugFormat("Addition amount ({0}) is extremely large. This means that no correction is possible here. We skip recipe '{1}' ({2}).", totalAddition, recipe.Name, recipe.Oid);
                }
                else
                {
                    // Every kept recipe gets the same warnings bag and the penalty weights read
                    // from the settings.
                    goodRecipes.Add(new RecipeWithPenaltyAndInfo(
                        deltaEPenaltyWeighting,
                        metamerismPenaltyWeighting,
                        batchAdditionPenaltyWeighting,
                        recipe,
                        finalDelta,
                        indexOfMetamerism,
                        totalAddition,
                        ingredientNamesHash,
                        warnings));
                }
            }

            return goodRecipes;
        }
        private List<RecipeWithPenaltyAndInfo> DoRecipeCorrectionRankingAndCut(int numCorrectionRecipes, IReadOnlyCollection<RecipeWithPenaltyAndInfo> goodRecipes)
        {
            // Sorting comes before grouping, and GroupBy keeps the order in which each key first
            // appears. Groups therefore come out ordered by the penalty of their best recipe, and
            // each group lists its recipes by penalty.
            List<IGrouping<string, RecipeWithPenaltyAndInfo>> groupedByColorantNameThenRankToTheFirstAdditionByMostRelevantIngredient =
                goodRecipes.OrderBy(i => i.WeightedPenalty).GroupBy(i => i.IngredientNameList).ToList();

            List<RecipeWithPenaltyAndInfo> loadedReturnRecipesOrdered = [];
            HashSet<string> ingredientCombinations = [];
            foreach (IGrouping<string,RecipeWithPenaltyAndInfo> group in groupedByColorantNameThenRankToTheFirstAdditionByMostRelevantIngredient)
            {
                // Only the lowest-penalty recipe of each ingredient combination goes to the front
                // of the list.
                RecipeWithPenaltyAndInfo? recipeWithPenaltyAndInfo = group.FirstOrDefault();
                
                if (recipeWithPenaltyAndInfo == null)
                {
                    logger.WarnFormat("Group '{0}' has no recipe?", group.Key);
                    continue;
                }

                if (ingredientCombinations.Contains(recipeWithPenaltyAndInfo.IngredientNameList))
                {
                    logger.DebugFormat("Ingredient combination '{0}' is already contained. Put it at the end.", recipeWithPenaltyAndInfo.IngredientNameList);
                    continue;
                }

                loadedReturnRecipesOrdered.Add(recipeWithPenaltyAndInfo);
                ingredientCombinations.Add(recipeWithPenaltyAndInfo.IngredientNameList);
            }

            // All remaining recipes follow by ascending penalty. With A (penalty 1, set X), B (2,
            // X) and C (3, Y), the order is A, C, B, and a requested count of 2 returns A and C.
            HashSet<Guid> returnRecipeOrderedOids = [..loadedReturnRecipesOrdered.Select(i => i.Recipe.RecipeOid)];
            foreach (RecipeWithPenaltyAndInfo recipeWithPenaltyAndInfo in goodRecipes.OrderBy(i => i.WeightedPenalty))
            {
                if (!returnRecipeOrderedOids.Contains(recipeWithPenaltyAndInfo.Recipe.RecipeOid))
                {
                    loadedReturnRecipesOrdered.Add(recipeWithPenaltyAndInfo);
                }
            }

            List<RecipeWithPenaltyAndInfo> loadedReturnRecipes = [];
            foreach (RecipeWithPenaltyAndInfo recipeWithPenaltyAndInfo in loadedReturnRecipesOrdered)
            {
                // Cut to the requested count. A count of zero returns an empty list, and a count
                // above the number of good recipes returns all of them.
                if (loadedReturnRecipes.Count >= numCorrectionRecipes)
                {
                    logger.DebugFormat("We reached the number of desired recipes ({0}) and stop here.", numCorrectionRecipes);
                    break;
                }

                loadedReturnRecipes.Add(recipeWithPenaltyAndInfo);
            }

            return loadedReturnRecipes;
        }

        private double GetColorDifference(
            Result result, 
            EvmeriaControlDeltaType deltaType, 
            OverwhiteSpectrum targetSpectrum, 
            OverwhiteSpectrum predictedSampleSpectrum)
        {
            // The target serves as reference and the prediction as the compared sample. Both use
            // the row's first light and the bandpass state of their own spectrum condition.
            GetIlluminantAndObserver(result, out StdObserver stdObserver, out StdIlluminant stdIlluminant);

            IColorCoordLabCh ciedeIdx = colorCoordinateCalculator.LabChFromSpectrum(targetSpectrum.SpectralData!, stdIlluminant, stdObserver, targetSpectrum.SpectrumCondition.GetBandpassCorrectedState());
            IColorCoordLabCh psIdx = colorCoordinateCalculator.LabChFromSpectrum(predictedSampleSpectrum.SpectralData!, stdIlluminant, stdObserver, predictedSampleSpectrum.SpectrumCondition.GetBandpassCorrectedState());

            StdIlluminantObserver stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(stdIlluminant, stdObserver);
            IlluminantObserver illuminantObserver = stdIlluminantObserverMapper.ToCompute(stdIlluminantObserver);
            double diff = DeltaEFromType(ciedeIdx, psIdx, deltaType, illuminantObserver);

            logger.DebugFormat("Final '{0}' between target and predicted: '{1}'", deltaType.XmlValue, diff);
            return diff;
        }

        private static string GetIngredientNamesHash(ISamplePoco predictedSample)
        {
            // Builds a key that does not depend on ingredient order. Names are sorted with the
            // default string comparer and each is followed by '|', so Red and Blue give
            // "Blue|Red|".
            List<string> ingredientNames =
                predictedSample.GetOrderedSolidRecipes().Select(i => i.IngredientName).ToList();

            StringBuilder sb = new();
            foreach (string ingredientName in ingredientNames.OrderBy(i => i))
            {
                sb.Append(ingredientName).Append("|");
            }

            string hashForEquality = sb.ToString();
            return hashForEquality;
        }

        private async Task<List<Guid>> DoCorrectionAsync(IReadOnlyList<Sample> predictedSamples, Sample physicalSampleFromRequest, Standard standardFromRequest,
            Guid? ingredientUserGroupPriceOid,
            Guid? concFactorGroupOid,
            Result template,
            Substrate substrate,
            Substrate physicalSampleSubstrate,
            ColorantSet? colorantSet,
            string destinationFolderPath,
            string recipeSavePathSchema,
            ConcurrentBag<Warning> warnings,
            ConcurrentBag<SystemInfo> systemInfos,
            IProgress<ProgressInformation>? progress,
            CancellationToken cancellationToken)
        {
            logger.DebugFormat("Correcting '{0}' predicted samples.", predictedSamples.Count);

            // Null group oids become Guid.Empty and thus empty lists. The lists are loaded once
            // and shared by all corrections below.
            IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices = await TryGetIngredientPricesAsync(ingredientUserGroupPriceOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);
            IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors = await TryGetConcentrationFactorsAsync(concFactorGroupOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);

            ConcurrentBag<Guid> returnRecipeOids = [];
            List<Task> tasks = [];

            // One correction task per predicted sample starts at once, and they run concurrently.
            // They share the trial, the standard, the template and the bags for oids, warnings and
            // system infos.
            foreach (Sample predictedSample in predictedSamples)
            {
                Task task = CorrectGivenPredictionAsync(
                    physicalSampleFromRequest,
                    standardFromRequest,
                    template,
                    substrate,
                    physicalSampleSubstrate,
                    colorantSet,
                    destinationFolderPath,
                    recipeSavePathSchema,
                    predictedSample,
                    ingredientPrices,
                    concentrationFactors,
                    returnRecipeOids,
                    warnings,
                    systemInfos,
                    progress,
                    cancellationToken);
                
                tasks.Add(task);
            }

            // Waits for every task. A task that rethrows makes this await throw. The returned oids
            // follow the bag's order rather than the input's, and the ranking reorders them later.
            await Task.WhenAll(tasks).ConfigureAwait(false);
            return [..returnRecipeOids];
        }

        private async Task CorrectGivenPredictionAsync(
            Sample physicalSampleFromRequest,
            Standard standardFromRequest,
            Result template,
            Substrate substrate,
            Substrate physicalSampleSubstrate,
            ColorantSet? colorantSet,
            string destinationFolderPath,
            string recipeSavePathSchema,
            Sample predictedSample,
            IReadOnlyList<Ingredient_UserGroup_Price> ingredientUserGroupPricesForCost, 
            IReadOnlyList<Ingredient_UserGroup_Price> ingredientUserGroupPricesForStrength,
            ConcurrentBag<Guid> returnRecipeOids,
            ConcurrentBag<Warning> warnings,
            ConcurrentBag<SystemInfo> systemInfos, 
            IProgress<ProgressInformation>? progress, 
            CancellationToken cancellationToken)
        {
            try
            {
                // Reports the correction step for this prediction, with its name, oid and the
                // current UTC time.
                progress?.Report(
                    new ProgressInformation(
                        $"{LiteralsResx.CORRECT_RECIPE} | {DateTime.UtcNow} | '{predictedSample.Name}' ({predictedSample.Oid})",
                        ProgressInfoType.Ok,
                        MinimumProgressStep,
                        CorrectionProgressStep,
                        MaximumProgressStep));

                logger.DebugFormat("Correction at {0} for predicted Sample '{1}' ({2}) started.", DateTime.UtcNow,
                    predictedSample.Name, predictedSample.Oid);

                // Connect solid recipe and partial recipe of the predicted Sample
                IPartialFormulation prc = formulationService.CreatePartialFormulation(colorantSet, template.CalculationParameters.CoatingTypeEnum);
                // Solids for the prediction are calculated from the template's formulation
                // parameters before it becomes the first-shot recipe.
                formulationService.CalculateSolidsForSingleSample(prc, predictedSample, template.FormulationParameters, template.CalculationParameters.Volumetric);

                string firstShotResultName = predictedSample.Name;
                if (string.IsNullOrEmpty(firstShotResultName))
                {
                    // An unnamed prediction gets five characters of a new sequential guid,
                    // starting at index 1. A guid text beginning 'a1b2c3d4' gives '1b2c3'.
                    firstShotResultName = SequentialGuidCreator.NewGuid().ToString().Substring(1, 5);
                }

                // The first-shot row is built from the template and colorant set, with the current
                // user's id, the request standard and this prediction.
                Result firstShotResultRow = recipeFactory.CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(
                    firstShotResultName,
                    predictedSample.Memo,
                    template,
                    colorantSet,
                    objectFactory.Create<IUserState>().GetUserId(),
                    standardFromRequest,
                    predictedSample);

                // Saved and then read back by oid, so the next sequence is built from the
                // persisted row.
                await SaveResultRowAsync(standardFromRequest, template.Oid, destinationFolderPath, recipeSavePathSchema, firstShotResultRow, progress, cancellationToken).ConfigureAwait(false);

                firstShotResultRow = await resultRepository.GetSingleAsync(firstShotResultRow.Oid, cancellationToken).ConfigureAwait(false);

                // Create physical sample copy for second result
                // We create a copy every time since every recipe seems to shift the physical thickness for each other recipe!!
                Sample physicalSampleCopy = sampleFactory.Clone(physicalSampleFromRequest);

                // The trial copy's batch amount is the prediction's total in the non-concentration
                // amount type matching the row's ink display type and the colorant set's industry.
                // colorantSet is dereferenced here and must not be null.
                AmountType inkdisplaytype = AmountType.GetNonConcAmountType(firstShotResultRow.FormulationParameters.GetInkDisplayTypeOrDefault(), colorantSet!.GetIndustryOrDefault());
                physicalSampleCopy.BatchAmount = predictedSample.GetTotalAmount(inkdisplaytype.Enum);
                CopySolidRecipe(predictedSample, physicalSampleCopy); // We have to take the original recipe since that one was corrected for formulationParameters.InkDisplayType and formulationParameters.Weight!

                // The copy gets the trial substrate's oid and is saved and reloaded. Its first
                // spectrum condition is then used for the correction.
                physicalSampleCopy.SubstrateOid = physicalSampleSubstrate.Oid;
                await sampleRepository.SaveAsync(physicalSampleCopy, cancellationToken)
                    .ConfigureAwait(false);
                
                Sample physicalSampleCorrect = await sampleRepository.GetSingleAsync(physicalSampleCopy.Oid, cancellationToken)
                    .ConfigureAwait(false);

                SpectrumCondition spectrumConditionsOfPhysicalSample = physicalSampleCorrect.Measurements.First()
                    .SpectraOverWhite.First().SpectrumCondition;

                // A further clone of the reloaded copy becomes the physical sample of the second
                // sequence.
                Sample targetSample = sampleFactory.Clone(physicalSampleCorrect);

                Result secondResultRow = recipeFactory.CreateNextSequence(firstShotResultRow, targetSample);

                IngredientCombiList ingredientCombiExcludeLists = await TryGetIngredientCombiExcludeListsAsync(cancellationToken, secondResultRow);

                // Checked before the expensive correction. The exception is caught below and only
                // recorded as a system info.
                cancellationToken.ThrowIfCancellationRequested();

                await CorrectResultRowAsync(colorantSet, secondResultRow, substrate, physicalSampleSubstrate,
                    spectrumConditionsOfPhysicalSample, ingredientUserGroupPricesForCost, ingredientUserGroupPricesForStrength, ingredientCombiExcludeLists, progress, cancellationToken).ConfigureAwait(false);

                // As in the fine path, the sample references are cleared, the target sample is
                // saved on its own, and only then the row. The oid is added to the bag only when
                // every step has succeeded.
                secondResultRow.PredictedSample = null!;
                secondResultRow.StandardSample = null!;

                await sampleRepository.SaveAsync(secondResultRow.TargetSample, cancellationToken).ConfigureAwait(false);

                secondResultRow.TargetSample = null!;
                await SaveResultRowAsync(standardFromRequest, template.Oid, destinationFolderPath, recipeSavePathSchema, secondResultRow, progress, cancellationToken).ConfigureAwait(false);

                returnRecipeOids.Add(secondResultRow.Oid);

                logger.DebugFormat("Finished correction for predicted Sample '{1}' ({2}) at {0}.", DateTime.UtcNow,
                    predictedSample.Name, predictedSample.Oid);
            }
            catch (RecipeCalculationErrorException recipeCalculationErrorException)
            {
                // A calculation failure for one prediction adds CorrectionNotPossible plus
                // details, while the other predictions continue. ImproveWarnings later removes
                // that warning if any recipe is returned.
                warnings.Add(Warning.CorrectionNotPossible);
                systemInfos.Add(
                    new SystemInfo($"RecipeCalculationErrorException '{recipeCalculationErrorException.Message}' during correction of predicted sample ({predictedSample?.Oid})."));
                logger.DebugFormat("RecipeCalculationError during correction for predicted Sample '{1}' ({2}) at {0}.",
                    DateTime.UtcNow,
                    predictedSample?.Name,
                    predictedSample?.Oid);
            }
            catch (OperationCanceledException operationCanceledException)
            {
                // Cancellation only adds a system info, and the task completes without an
                // exception.
                logger.Warn(operationCanceledException);
                systemInfos.Add(new SystemInfo("Task was canceled."));
            }
            catch (Exception exception)
            {
                // Any other exception is logged and rethrown. It fails the Task.WhenAll in
                // DoCorrectionAsync and then reaches the request-level handlers.
                logger.ErrorFormat(
                    "Fatal error during correction for predicted Sample '{0}' ({1}) at {2}: '{3}'",
                    predictedSample?.Name ?? "", 
                    predictedSample?.Oid ?? Guid.Empty,
                    DateTime.UtcNow,
                    exception);
                throw;
            }
        }

        private void CopySolidRecipe(Sample origin, Sample target)
        {
            // Each solid recipe is recreated through the factory and added to the target. Solid
            // recipes the target already had are kept.
            foreach(SolidRecipe solidrecipe in origin.SolidRecipes)
            {
                target.AddSolidRecipe(solidRecipeFactory.Create(solidrecipe));
            }
        }

        private async Task SaveResultRowAsync(Standard standardFromRequest, Guid templateOid,
            string destinationFolderPath, string recipeSavePathSchema,
            Result resultRow,
            IProgress<ProgressInformation>? progress,
            CancellationToken cancellationToken)
        {
            // The result code is an underscore followed by the row oid. The memo marks the row as
            // a temporary recipe created automatically.
            resultRow.ResultCode = String.Concat('_', resultRow.Oid);
            resultRow.Memo = "|AutoCreatedTempRecipeWithRestrictedLifeTime|";
            string userOid = objectFactory.Create<IUserState>().GetUserId();

            // A first sequence is saved as a new recipe under the destination folder, named schema
            // + " (" + result code + ")", e.g. "Jobs/Red (_<oid>)". Later sequences go through
            // SaveResultInternalAsync with the row's own name and folder, using Guid.Empty when it
            // has no folder.
            if (resultRow.Sequence == 1)
            {
                string landingPageResultCode = resultRow.ResultCode;
                string savePathAndUniqueNameAtTheEnd = recipeSavePathSchema + " (" + landingPageResultCode + ")"; // We always want a unique name

                // ReSharper disable once RemoveRedundantNameQualifier
                string warningMessage = await recipeCalcAnswerSaver.SaveResultAsync(userOid, "", destinationFolderPath, savePathAndUniqueNameAtTheEnd, resultRow,
                        standardFromRequest,
                        templateOid, cancellationToken).ConfigureAwait(false);

                // A non-blank warning from saving is logged and reported as a warning progress
                // message. The save is not undone.
                if (!String.IsNullOrWhiteSpace(warningMessage))
                {
                    logger.Warn(warningMessage);
                    progress?.Report(
                        new ProgressInformation(
                            warningMessage,
                            ProgressInfoType.Warning));
                }

                progress?.Report(
                    new ProgressInformation(
                        $"{LiteralsResx.SuccessfullySaved} | '{destinationFolderPath}/{savePathAndUniqueNameAtTheEnd}'"));
            }
            else
            {
                await recipeCalcAnswerSaver.SaveResultInternalAsync(resultRow, userOid, resultRow.Name, resultRow.FolderOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);
            }
        }

        private async Task CorrectResultRowAsync(ColorantSet colorantSet, Result resultRow, Substrate substrate, Substrate physicalSampleSubstrate, SpectrumCondition spectrumConditionsOfPhysicalSample,
            IReadOnlyList<Ingredient_UserGroup_Price> ingredientUserGroupPricesForCost,
            IReadOnlyList<Ingredient_UserGroup_Price> ingredientUserGroupPricesForStrength,
            IngredientCombiList ingredientCombiExcludeLists,
            IProgress<ProgressInformation>? progress, 
            CancellationToken cancellationToken)
        {
            progress?.Report(
                new ProgressInformation(
                    $"{LiteralsResx.CORRECT} | '{resultRow.Name}' ({resultRow.Oid})",
                    ProgressInfoType.Ok,
                    MinimumProgressStep,
                    CorrectionProgressStep,
                    MaximumProgressStep));

            // The row is wrapped in a new single-sequence recipe for the corrector. Whether the
            // current user holds BatchCorrectionAbsolute is passed to the corrector as well.
            Recipe recipe = new Recipe(new List<Result>() { resultRow });

            // Here we finally correct the recipe
            List<IntermediateResult> intermediateResults = recipeCorrector.InternalCorrectRecipe(recipe, spectrumConditionsOfPhysicalSample, colorantSet,
                    substrate, physicalSampleSubstrate, false,
                    objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute), ingredientUserGroupPricesForCost, ingredientUserGroupPricesForStrength, ingredientCombiExcludeLists,
                    cancellationToken);

            // We assume that if there are intermediate results, there should also be a corrected sample...
            Sample? correctedPrediction = intermediateResults.FirstOrDefault()?.Recipe?.PredictedSample ??
                                        throw new CorrectionNotPossibleException();
            
            // Only the prediction of the first intermediate result is kept. When there is none,
            // CorrectionNotPossibleException has already been thrown. The saved prediction is
            // linked to the row through its oid.
            await sampleRepository.SaveAsync(correctedPrediction, cancellationToken).ConfigureAwait(false);
            resultRow.PredictedSampleOid = correctedPrediction.Oid;
        }
    }
}
