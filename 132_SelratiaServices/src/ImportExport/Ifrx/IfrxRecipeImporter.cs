/*
 * Turns a parsed ink formulation document into stored recipes, using a template result for the
 * colorant set, substrate and formulation settings. ReadIfrxAsync deserializes the XML and retries
 * once with renamed root tags if that fails. ImportAsync then checks the template, loads its
 * colorant set, creates the target folder path and converts the recipes in chunks of 50, saving
 * each chunk before the next. For each recipe, CreateRecipe builds a predicted sample from the
 * ingredient lines, an optional physical sample cloned from it, and a standard, then wraps them as
 * one or two result sequences. Problems are reported through the progress sink, and per-recipe
 * failures travel back through ref flags, so failing recipes are dropped while the rest are saved.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ImportExport.Ifrx;
using Selratia.Domain.ImportExport.InkFormulation;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Localization;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Framework.StringUtils;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.Services.ImportExport.Ifrx;

/// <summary>
/// Keeps no per-import state beyond its injected services; counters and error flags live in
/// ImportAsync locals and are passed down by ref.
/// </summary>
public class IfrxRecipeImporter : IIfrxRecipeImporter
{
    private readonly IRecipeRepository recipeRepository;
    private readonly IFolderRepository folderRepository;
    private readonly IRecipeSequenceFactory recipeFactory;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IIfrxImporterMeasurementFactory measurementFactory;
    private readonly IColibriLoggerSingleton log;
    private readonly IStandardFactory standardFactory;
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly IFormulationService formulationService;
    private readonly IIngredientFactory ingredientFactory;
    private readonly IViscosityService viscosityService;
    private readonly IRecipeImportHandler recipeImportHandler;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly ISampleFactory sampleFactory;
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly IUserState userState;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IFolderFactory folderFactory;
    private readonly IUserGroupFolderFactory userGroupFolderFactory;
    private readonly IInstrumentTypeService instrumentTypeService;
    /// <summary>
    /// Number of recipes per saved batch; with 120 recipes CreatePartitions yields lists of 50, 50
    /// and 20, and each list is converted and saved before the next is touched.
    /// </summary>
    private const int ChunkSize = 50;

    public IfrxRecipeImporter(IRecipeSequenceFactory recipeFactory, IRecipeRepository recipeRepository, IFolderRepository folderRepository,
        ISpectrumConditionFactory spectrumConditionFactory, IIfrxImporterMeasurementFactory measurementFactory, IColibriLoggerSingleton log,
        IFormulationService formulationService, IIngredientFactory ingredientFactory, IStandardFactory standardFactory, IDateTimeAdapter dateTimeAdapter,
        IRecipeImportHandler recipeImportHandler, IViscosityService viscosityService, ISolidRecipeFactory solidRecipeFactory, ISampleFactory sampleFactory,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache, IUserState userState, IColorCoordinateCalculator colorCoordinateCalculator, IFolderFactory folderFactory,
        IUserGroupFolderFactory userGroupFolderFactory, IInstrumentTypeService instrumentTypeService)
    {
        // Only stores the injected services; no service is called during construction.
        this.recipeFactory = recipeFactory;
        this.recipeRepository = recipeRepository;
        this.folderRepository = folderRepository;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.measurementFactory = measurementFactory;
        this.log = log;
        this.standardFactory = standardFactory;
        this.dateTimeAdapter = dateTimeAdapter;
        this.formulationService = formulationService;
        this.ingredientFactory = ingredientFactory;
        this.recipeImportHandler = recipeImportHandler;
        this.viscosityService = viscosityService;
        this.solidRecipeFactory = solidRecipeFactory;
        this.sampleFactory = sampleFactory;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.userState = userState;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.folderFactory = folderFactory;
        this.userGroupFolderFactory = userGroupFolderFactory;
        this.instrumentTypeService = instrumentTypeService;
    }

    /// <summary>
    /// Returns true only when the converted count equals the file's recipe count and no recipe
    /// raised an error. Missing template data, cancellation or a count mismatch give false.
    /// Progress percentages use integer math, so currentCount 1 of fileCount 4 reports 25. With
    /// dryRun the recipes are still built and overwrite candidates counted, but nothing is saved.
    /// </summary>
    public async Task<bool> ImportAsync(InkFormulation ifrx, Result template, string targetfolderPath, bool usePhysicalSampleAsStandard, bool dryRun, bool overwrite, CancellationToken cancellationToken,
        IProgress<ProgressInformation>? progress = null, int currentCount = 0, int fileCount = 1)
    {
        // Set by CreateRecipes whenever a recipe is dropped or throws; once the counts match, this
        // flag decides the return value.
        var hasError = false;
        var stopwatch = new Stopwatch();
        try
        {
            // #4614, #4445
            stopwatch.Start();

            // The colorant set oid is needed before anything else, because the ingredient map and
            // every recipe sequence are built from that colorant set.
            if (template == null || template.ColorantSetOid is null)
            {
                stopwatch.Stop();
                progress?.Report(new ProgressInformation(LiteralsResx.MissingColorantSetInTemplate, ProgressInfoType.Error, 0, currentCount * 100 / fileCount, 100));
                return false;
            }

            // The substrate comes from the template's target sample and is attached to each
            // predicted sample, so an import without one stops here before any recipe is read.
            if (template.TargetSample?.Substrate == null)
            {
                stopwatch.Stop();
                progress?.Report(new ProgressInformation(LiteralsResx.MissingSubstrateInTemplate, ProgressInfoType.Error, 0, currentCount * 100 / fileCount, 100));
                return false;
            }

            log.DebugFormat(string.Format(LiteralsResx.IfrxStreamParsed0RecipesFoundTotalTimeEapsed1Ms, ifrx.Recipe.Length, stopwatch.ElapsedMilliseconds));
            progress?.Report(new ProgressInformation(string.Format(LiteralsResx.ZRecipesFoundInIfrxFile, ifrx.Recipe.Length), ProgressInfoType.Ok, 0,
                currentCount * 100 / fileCount, 100));
            // A cancel at this point returns before any folder or database work has been done.
            if (cancellationToken.IsCancellationRequested)
            {
                stopwatch.Stop();
                ReportCancellation(progress);
                return false;
            }

            if (template.ColorantSetOid == null)
            {
                stopwatch.Stop();
                progress?.Report(new ProgressInformation(LiteralsResx.ColorantSetIsRequiredInTemplate, ProgressInfoType.Error, 0,
                    currentCount * 100 / fileCount, 100));
                return false;
            }

            progress?.Report(new ProgressInformation(LiteralsResx.LOADING, ProgressInfoType.Ok, 0, currentCount * 100 / fileCount, 100));
            // The set comes from a cache of colorant sets loaded without calibration samples and
            // is attached to the template, where the ingredient map, default thickness and solvent
            // name are read from later.
            var colorantSet = await colorantSetWithoutCalibrationSamplesCache
                .GetColorantSetByOidAsync(template.ColorantSetOid.Value, cancellationToken)
                .ConfigureAwait(false);
            template.SetColorantSet(colorantSet);

            log.DebugFormat("template and colorant set loaded - total time elapsed={0}ms", stopwatch.ElapsedMilliseconds);

            // Creates any missing folders along targetfolderPath and returns the last one; every
            // imported recipe is placed there, and the overwrite lookup is limited to it.
            var leafFolder = await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(userState, targetfolderPath, FolderType.Result,
                new FolderCreationOption(FolderCreationGroupInheritanceEnum.UseOnlyDefaultFolderAccessGroup), log, folderFactory,
                userGroupFolderFactory, cancellationToken).ConfigureAwait(false);

            // The converted count covers only recipes that reached a partition's result list; the
            // overwrite count covers existing records found by name, and it grows even in a dry
            // run.
            var totalConvertedRecipeCount = 0; // #3337
            var totalOverwriteCount = 0;// #3337
            var totalRecipeCount = ifrx.Recipe.Length;
            var currentRecipeCount = 0;
            var hasErrorsInSingleRecipe = false;
            // Built once per import and shared by all partitions, so ingredient names resolve
            // against the same colorant set for every recipe.
            var ingredients = new IfrxIngredientMap(template.ColorantSet);

            // #6224 Partition was required due to SerializationException while trying to serialize too many recipes in one job request. 
            var partitions = CreatePartitions(ifrx.Recipe, ChunkSize);
            foreach (var ifrxRecipes in partitions)
            {
                // Checked between partitions, so partitions already saved stay saved when the
                // import is cancelled midway.
                if (cancellationToken.IsCancellationRequested)
                {
                    progress?.Report(new ProgressInformation(LiteralsResx.ImportCancelledByUser, ProgressInfoType.Cancelled, -1, -1, -1));
                    return false;
                }

                // The ref counters carry the progress position and error state across partitions,
                // so a recipe's progress index keeps rising from one chunk to the next.
                var recipesFromPartition = CreateRecipes(ifrxRecipes, template, usePhysicalSampleAsStandard, ref currentRecipeCount, ref totalRecipeCount, ref hasErrorsInSingleRecipe, ref hasError,
                    ingredients, progress, cancellationToken);
                // A partition whose recipes all failed yields an empty list and is skipped; the
                // converted count then falls short and the import ends with the mismatch message.
                if (recipesFromPartition?.Count > 0)
                {
                    // #6136 initial none DB versions are skipped in the list view for performance reasons. Do the same for overwriting to prevent accidental overwrite of initial versions.
                    var recordFilter = new ResultFilterSet { ForNavigation = true, ExcludePrivateCustomProperties = true, ExcludeCustomProperties = true, ExcludeMeasurements = true, ExcludePhysical = true, ExcludePredicted = true, ExcludeSharedBlobs = true, ExcludeStandard = true, ExcludeSubstrate = true, ExcludeTarget = true, ExcludeWhitebase = true};
                    // The lookup is limited to the leaf folder; names are added only when
                    // overwriting, so without overwrite the filter is built but never queried.
                    recordFilter.AddFolderPks(leafFolder.Oid);
                    foreach (var recipe in recipesFromPartition)
                    {
                        recipe.FolderOid = leafFolder.Oid;
                        if (overwrite)
                        {
                            recordFilter.AddNames(recipe.Name);
                        }
                    }

                    IList<Recipe>? existingRecipes = null;
                    // dry run #5831
                    if (overwrite)
                    {
                        // Runs before SaveAsync, so the result holds only records that existed
                        // before this partition was written.
                        existingRecipes = await recipeRepository.GetByFilterAsync(recordFilter, cancellationToken).ConfigureAwait(false);
                        totalOverwriteCount += existingRecipes.Count;
                    }

                    // New recipes are saved before old versions are marked deleted, so an
                    // exception in the first save propagates with the old versions untouched.
                    if (!dryRun)
                    { 
                        // always save (so that the recipes will be filled in the cache if not null)
                        await recipeRepository.SaveAsync(recipesFromPartition, cancellationToken).ConfigureAwait(false);

                        // if overwrite required then mark the existing for deletion
                        if (overwrite)
                        {
                            // Delete the replaced versions. This is valid only when ImportAsIs chosen
                            foreach (var existingRecipe in existingRecipes ?? [])
                            {
                                // Each old recipe and every one of its results are flagged
                                // Deleted, so the following SaveAsync persists them as deletions
                                // together.
                                existingRecipe.TrackingState = TrackingState.Deleted;
                                foreach (var existingRecipeResult in existingRecipe.Results)
                                {
                                    existingRecipeResult.TrackingState = TrackingState.Deleted;
                                }
                            }

                            // mark for deletion
                            await recipeRepository.SaveAsync(existingRecipes, cancellationToken);
                        }
                    }

                    // Counted in dry runs too, so a dry run reports the same totals a real run
                    // would.
                    totalConvertedRecipeCount += recipesFromPartition.Count;
                }
            }

            log.DebugFormat("All Done - total time elapsed={0}ms", stopwatch.ElapsedMilliseconds);
            // Any dropped recipe makes the counts differ, for example 120 in the file and 118
            // converted. The message then gives both numbers, plus the overwrite count when
            // overwriting, and the progress bar moves on to the next file.
            if (totalConvertedRecipeCount != ifrx.Recipe.Length)
            {
                stopwatch.Stop();
                var errorMessage = string.Format(LiteralsResx.ZtotalRecipesInIfrxFileBut1Converted, ifrx.Recipe.Length, totalConvertedRecipeCount);
                if (overwrite)
                {
                    errorMessage += string.Format(LiteralsResx.and0Overwritten, totalOverwriteCount);
                }

                errorMessage += ".";
                progress?.Report(new ProgressInformation(errorMessage, ProgressInfoType.Error, 0, (currentCount + 1) * 100 / fileCount, 100));
                return false;
            }

            // The overwrite line comes first and is followed by the converted count, each on its
            // own line.
            var message = string.Empty;
            if (overwrite)
            {
                message += string.Format(LiteralsResx.ZRecipesOverwritten, totalOverwriteCount) + Environment.NewLine;
            }

            message += string.Format(LiteralsResx.ZRecipesConverted, totalConvertedRecipeCount);
            progress?.Report(new ProgressInformation(message, ProgressInfoType.Done, 0, currentCount * 100 / fileCount, 100));
            stopwatch.Stop();
            // Even with matching counts, an error flagged by any recipe makes the import report
            // false.
            return !hasError;
        }
        catch (OperationCanceledException)
        {
            // Cancellation thrown from an awaited call, such as the cache load, folder creation or
            // a repository query or save, ends here with a cancelled report instead of
            // propagating.
            log.Debug("IFRX import cancelled.");
            ReportCancellation(progress);
            return false;
        }
    }

    /// <summary>
    /// Lazily yields consecutive slices; the slice count is the length divided by chunkSize,
    /// rounded up, so 120 recipes give ceil(2.4) = 3 slices and an empty array gives none. Each
    /// slice skips from the start of the array.
    /// </summary>
    private static IEnumerable<List<InkFormulationRecipe>> CreatePartitions(InkFormulationRecipe[] source, int chunkSize)
    {
        for (var i = 0; i < Math.Ceiling(source.Length / (double)chunkSize); i++)
        {
            yield return new List<InkFormulationRecipe>(source.Skip(chunkSize * i).Take(chunkSize));
        }
    }

    /// <summary>
    /// Reports a finished cancelled state of 100 of 100. CreateRecipes and the early and thrown
    /// cancellations in ImportAsync use it, while the partition loop reports its own cancellation
    /// with -1 values.
    /// </summary>
    private static void ReportCancellation(IProgress<ProgressInformation>? progress)
    {
        progress?.Report(new ProgressInformation(LiteralsResx.ImportCancelledByUser, ProgressInfoType.Cancelled, 0, 100, 100));
    }

    /// <summary>
    /// Needs a seekable stream, since it rewinds to the start. When the first deserialization
    /// throws for any reason, the same stream is read again with renamed root tags, and only a
    /// failure there reaches the caller.
    /// </summary>
    public async Task<InkFormulation?> ReadIfrxAsync(Stream stream, CancellationToken ct = default)
    {
        stream.Position = 0;

        try
        {
            var serializer = new XmlSerializer(typeof(InkFormulation));
            using var reader = XmlReader.Create(stream);
            return (InkFormulation?)serializer.Deserialize(reader);
        }
        catch (Exception e)
        {
            log.Debug("Error during reading of IFRX file.", e);
            return await ReadIfrxWithReplacedNamespaceAsync(stream, ct);
        }
    }

    /// <summary>
    /// Rewinds, reads the whole text as UTF-8, and rewrites each line so the InkForm opening and
    /// closing tags carry the InkFormulation name the serializer expects. It then deserializes from
    /// a new in-memory UTF-8 buffer. Failures are logged and rethrown.
    /// </summary>
    private async Task<InkFormulation?> ReadIfrxWithReplacedNamespaceAsync(Stream stream, CancellationToken ct = default)
    {
        try
        {
            log.Debug("Trying to read IFRX file with version 6.40 and later.");
            stream.Position = 0;
            using var streamReader = new StreamReader(stream, Encoding.UTF8);

            var versionStr = await streamReader.ReadToEndAsync(ct);

            using var strReader = new StringReader(versionStr);
            using var writer = new StringWriter();
            // Reads until ReadLineAsync returns null at the end of the text; each rewritten line
            // is written back with the writer's newline.
            while (true)
            {
                var line = await strReader.ReadLineAsync(ct);
                if (line == null)
                {
                    break;
                }

                var updatedLine = line
                    .Replace("<InkForm", "<InkFormulation")
                    .Replace("</InkForm>", "</InkFormulation>");
                await writer.WriteLineAsync(updatedLine);
            }

            await writer.FlushAsync();
            var str = writer.ToString();

            var serializer2 = new XmlSerializer(typeof(InkFormulation));
            using var reader = XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(str)));
            return (InkFormulation?)serializer2.Deserialize(reader);
        }
        catch (Exception e)
        {
            log.Error("Could not read IFRX file", e);
            throw;
        }
    }

    /// <summary>
    /// Creates recipes from a collection of IF-RecipeX 1.0 - InkFormulation
    /// </summary>
    /// <param name="ifrxRecipes"> The IFrx recipes to convert</param>
    /// <param name="template">The Colibri recipe used as template which contains all substrate and formulation infos.</param>
    /// <param name="usePhysicalSampleAsStandard">Use for the standard the measurement of the physical sample</param>
    /// <param name="currentRecipeCount">The current recipe count</param>
    /// <param name="totalRecipeCount">The total recipe count</param>
    /// <param name="hasErrorsInSingleRecipe">has errors in single recipe</param>
    /// <param name="hasErrorsInImport">has errors in import</param>
    /// <param name="ingredients">The ingredients</param>
    /// <param name="progress">The progress</param>
    /// <param name="cancellationToken">The token to cancel the task.</param>
    /// <returns></returns>
    private IList<Recipe> CreateRecipes(IEnumerable<InkFormulationRecipe> ifrxRecipes, Result template, bool usePhysicalSampleAsStandard, ref int currentRecipeCount, ref int totalRecipeCount,
        ref bool hasErrorsInSingleRecipe, ref bool hasErrorsInImport, IfrxIngredientMap ingredients, IProgress<ProgressInformation>? progress, CancellationToken cancellationToken = default)
    {
        IList<Recipe> recipes = new List<Recipe>();
        foreach (var ifrxRecipe in ifrxRecipes)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                ReportCancellation(progress);
                break;
            }

            // The counter is incremented after being reported, so the first recipe shows as 0 of
            // totalRecipeCount, and later messages about the same recipe show 1.
            progress?.Report(new ProgressInformation(ifrxRecipe.RecipeName(), ProgressInfoType.Ok, 0, currentRecipeCount++, totalRecipeCount));
            try
            {
                // Reset for each recipe, because the flag is shared by ref with CreateRecipe and
                // its helpers, which only ever set it.
                hasErrorsInSingleRecipe = false;
                var newRecipe = CreateRecipe(ifrxRecipe, template, ref currentRecipeCount, ref totalRecipeCount, ref hasErrorsInSingleRecipe, ingredients, progress, usePhysicalSampleAsStandard);
                // A recipe is kept only if it was built and no step raised the flag. An amount
                // mismatch found during validation, for example, still returns a recipe but sets
                // the flag, which drops it here.
                if (newRecipe != null && !hasErrorsInSingleRecipe)
                {
                    recipes.Add(newRecipe);
                }
                else
                {
                    hasErrorsInImport = true;
                }
            }
            catch (Exception e)
            {
                // Any exception while building one recipe is reported with its stack trace, and
                // only that recipe is skipped. Examples are an unknown thickness, a repeated
                // ingredient key, a missing binder for the blank fill, or duplicate solvent or
                // binder lines.
                hasErrorsInImport = true;
                var message = string.Format(LiteralsResx.ErrorIn012, ifrxRecipe.RecipeName(), Environment.NewLine, e.StackTrace);
                progress?.Report(new ProgressInformation(message, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            }
        }

        // handling duplicates and check for existing recipes and rename
        recipeImportHandler.Process(recipes, template.ColorantSet);
        // The overwrite lookup in ImportAsync uses the recipe names as they stand after Process
        // has run on this list.
        return recipes; // always return an empty list instead of null
    }

    /// <summary>
    /// Works in a fixed order. It rejects files without an actual predicted measurement or a usable
    /// standard, builds the predicted sample and clones the physical sample from it. It then
    /// computes solids on each sample, removes solvent and technical binder, chooses the standard,
    /// and creates the first sequence plus a second one when a physical sample exists. It returns
    /// null after reporting the reason, but throws when the thickness cannot be resolved.
    /// </summary>
    private Recipe? CreateRecipe(InkFormulationRecipe ifrxRecipe, Result template, ref int currentRecipeCount, ref int totalRecipeCount, ref bool hasErrorsInSingleRecipe, IfrxIngredientMap ingredients,
        IProgress<ProgressInformation>? progress, bool usePhysicalSampleAsStandard = false)
    {
        // Read without a null check, since ImportAsync has already returned when the substrate is
        // missing.
        var substrate = template.TargetSample.Substrate;
        var recipeName = ifrxRecipe.RecipeName();

        // Predicted
        if (!ifrxRecipe.IsActRecipeMeasurementAvailable())
        {
            var message = string.Format(LiteralsResx.ERRORIn0CorruptIfrxRecipeFile, recipeName);
            progress?.Report(new ProgressInformation(message, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            return null;
        }

        if (!ifrxRecipe.StandardAvailable())
        {
            var message = string.Format(LiteralsResx.ERRORin0No1AvailableInIfrxRecipe, recipeName, CustomizedLiterals.Standard);
            progress?.Report(new ProgressInformation(message, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            return null;
        }

        // Enforced here only when the standard comes from its own spectrum; with
        // usePhysicalSampleAsStandard the check is repeated below for the case where no physical
        // sample could be made.
        if (!usePhysicalSampleAsStandard && !ifrxRecipe.StandardHasSpectrum())
        {
            var message = string.Format(LiteralsResx.ERRORin0No1SpectrumAvailableInIfrxRecipe, recipeName, CustomizedLiterals.Standard);
            progress?.Report(new ProgressInformation(message, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            return null;
        }

        var predictedSample = CreatePredictedSample(ifrxRecipe, substrate, template, ref currentRecipeCount, ref totalRecipeCount, ref hasErrorsInSingleRecipe, ingredients, progress);
        if (predictedSample == null)
        {
            var message = string.Format(LiteralsResx.ERRORIn0MostProbablyThereIsAWrongMappingOfIngredientNamesBetweenColorantSetAndIfrxRecipe, recipeName);
            progress?.Report(new ProgressInformation(message, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            return null;
        }


        // Falls back to the plastics industry when the template has none; the partial formulation
        // is reused for both samples of this recipe.
        var partialFormulation = formulationService.CreatePartialFormulation(template.IndustryOid ?? INDUSTRY_GUID.PLASTICS,
                    LiteralsResx.SOLVENT, LiteralsResx.TECHNICAL_BINDER, template.CalculationParameters.CoatingTypeEnum);
        // Weight is set on the template's shared formulation parameters, so it also applies to
        // every later recipe of the import.
        template.FormulationParameters.Weight = 100;

        // Physical
        var physicalSample = CreatePhysicalSample(ifrxRecipe, predictedSample, ref currentRecipeCount, ref totalRecipeCount, progress);

        // Without a physical sample the recipe still imports, with only the predicted sequence.
        if (physicalSample != null)
        {
            formulationService.CalculateSolidsForSingleSample(partialFormulation, physicalSample, template.FormulationParameters, template.CalculationParameters.Volumetric);
            physicalSample.RemoveSolvent();
            physicalSample.RemoveTechnicalBinder();
        }

        Standard standard;
        // The physical sample takes the standard's name and becomes the standard. If the file had
        // no physical over-white spectrum, the code falls through to the standard spectrum below.
        if (physicalSample != null && usePhysicalSampleAsStandard)
        {
            var name = ifrxRecipe.StandardName();
            physicalSample.Name = name;
            standard = standardFactory.Create(physicalSample);
        }
        else
        {
            if (!ifrxRecipe.StandardHasSpectrum())
            {
                var message = string.Format(LiteralsResx.ERRORin0No1SpectrumAvailableInIfrxRecipe, recipeName, CustomizedLiterals.Standard);
                progress?.Report(new ProgressInformation(message, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
                return null;
            }
            standard = CreateStandard(ifrxRecipe, ref currentRecipeCount, ref totalRecipeCount, progress);
        }

        formulationService.CalculateSolidsForSingleSample(partialFormulation, predictedSample, template.FormulationParameters, template.CalculationParameters.Volumetric);
        template.FormulationParameters.Weight = 100;
        predictedSample.RemoveSolvent();
        predictedSample.RemoveTechnicalBinder();

        // Relative thickness times the colorant set default, for example 1.5 × 12 = 18. A null
        // product falls back to the template target thickness.
        var thicknessTarget = ifrxRecipe.PredictedSampleRelativeThickness() * template.ColorantSet.DefaultThickness;
        var thickness = thicknessTarget ?? template.TargetSample.Thickness;
        if (thickness == null)
        {
            throw new InvalidOperationException("Unknown thickness.");
        }

        // Takes its combinatorics parameters from the template and its colorant set and stamps the
        // current user; the sequence starts with the EMPTY lifecycle status and the recipe-import
        // type.
        var colN1 = recipeFactory.CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(ifrxRecipe.RecipeName(), ifrxRecipe.RecipeMemo(), ifrxRecipe.RecipeCreationDate(), template,
            template.ColorantSet, userState.GetUserId(), thickness.Value, substrate, standard, predictedSample, RESULT_LIFECYCLE_STATUS.EMPTY, RECIPE_TYPE.RECIPEIMPORT);

        var recipe = new List<Result>();
        recipe.Add(colN1);
        if (physicalSample != null)
        {
            // The physical sample becomes the follow-up sequence derived from the first, so a
            // recipe holds one or two results.
            recipe.Add(recipeFactory.CreateNextSequence(colN1, physicalSample));
        }

        return new Recipe(recipe);
    }

    /// <summary>
    /// Creates a colibri standard from the ifrx.
    /// </summary>
    /// <param name="ifrxRecipe">The ifrx recipe</param>
    /// <param name="currentRecipeCount">The current recipe count</param>
    /// <param name="totalRecipeCount">The total recipe count</param>
    /// <param name="progress">The progress</param>
    /// <returns></returns>
    private Standard CreateStandard(InkFormulationRecipe ifrxRecipe, ref int currentRecipeCount, ref int totalRecipeCount, IProgress<ProgressInformation>? progress)
    {
        var ifrxGeometry = ifrxRecipe.StandardGeometry();
        var ifrxSerialNumber = ifrxRecipe.StandardInstrumentSerialNumber();
        var ifrxInstrumentType = ifrxRecipe.StandardInstrumentType();
        var ifrxGloss = ifrxRecipe.StandardGloss();
        var ifrxNumberOfValues = ifrxRecipe.StandardValueCount();
        var physicalFilter = ifrxRecipe.PhysicalFilter();
        // The condition uses the standard's own geometry, gloss, instrument and value count, while
        // the filter comes from the physical filter code that the other samples use as well.
        var spectrumCondition = GetSpectrumCondition(ifrxRecipe, ifrxGeometry, ifrxNumberOfValues, ifrxGloss, ifrxInstrumentType, ifrxSerialNumber, physicalFilter, ref currentRecipeCount,
            ref totalRecipeCount, progress);
        var overwhiteArray = ifrxRecipe.StandardSpectrum();

        // Only an over-white spectrum is passed, with null for over-black; the creation date and
        // owner come from the standard entry of the file.
        var measurement = measurementFactory.Create(spectrumCondition, new List<double[]> { overwhiteArray }, null, ifrxRecipe.StandardCreationDate());
        measurement.ColibriUser = ifrxRecipe.StandardOwner();

        // The standard is created as Approved, with the file's creation date and the current UTC
        // time as its timestamps.
        return standardFactory.Create("", ifrxRecipe.StandardName(), ifrxRecipe.StandardMemo(), ifrxRecipe.StandardCreationDate(), dateTimeAdapter.UtcNow, SampleLifeCycleStatus.Approved,
            new List<Measurement> { measurement }, null, null, null, null, ColorimetrySampleType.DEFAULT.Code, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Builds the spectrum condition and measurement from the file's predicted data, then one solid
    /// recipe line per mapped ingredient, folds the solvent into the binder, and finally creates
    /// and validates the sample. Returns null when the over-white spectrum is missing or any
    /// ingredient name cannot be mapped; amount mismatches found during validation only raise the
    /// ref flag.
    /// </summary>
    private Sample? CreatePredictedSample(InkFormulationRecipe ifrxRecipe, Substrate substrate, Result template, ref int currentRecipeCount, ref int totalRecipeCount, ref bool hasErrorsInSingleRecipe,
        IfrxIngredientMap ingredients, IProgress<ProgressInformation>? progress)
    {
        var ifrxGeometry = ifrxRecipe.PredictedSampleGeometry();
        var ifrxSerialNumber = ifrxRecipe.PredictedInstrumentSerialNumber();
        var ifrxInstrumentType = ifrxRecipe.PredictedInstrumentType();
        var ifrxGloss = ifrxRecipe.PredictedGloss();
        var ifrxNumberOfValues = ifrxRecipe.PredictedSampleValueCount();
        var physicalFilter = ifrxRecipe.PhysicalFilter();
        var spectrumCondition = GetSpectrumCondition(ifrxRecipe, ifrxGeometry, ifrxNumberOfValues, ifrxGloss, ifrxInstrumentType, ifrxSerialNumber, physicalFilter, ref currentRecipeCount,
            ref currentRecipeCount, progress);
        var recipeName = ifrxRecipe.RecipeName();

        if (!ifrxRecipe.TryGetPredictedSampleSpectrumOverWhite(out var overwhiteArray))
        {
            var message = string.Format(LiteralsResx.ERRORIn0MissingOverWhiteSpectrumInRecipe, recipeName);
            progress?.Report(new ProgressInformation(message, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            return null;
        }

        IList<double[]>? overblackList = null;
        if (ifrxRecipe.TryGetPredictedSampleSpectrumOverBlack(out var overblackArray))
        {
            overblackList = new List<double[]> { overblackArray };
        }

        // The measurement takes the standard's creation date and owner, not the predicted
        // sample's; over-black stays null when the file has none.
        var measurement = measurementFactory.Create(spectrumCondition, new List<double[]> { overwhiteArray }, overblackList, ifrxRecipe.StandardCreationDate());
        measurement.ColibriUser = ifrxRecipe.StandardOwner();

        var solidRecipes = new List<SolidRecipe>();

        for (var i = 0; i < ifrxRecipe.IngredientCount(); i++)
        {
            // Names are compared without whitespace and case, so "Process Blue" and "processblue"
            // hit the same map entry.
            var ingredientName = StringHelper.RemoveWhitespaces(ifrxRecipe.IngredientName(i)).ToLowerInvariant();
            Ingredient ingredient;
            double ingredientHeavyInkConcentrationBasicMaterial;
            //At this point the ingredient is not supposed to be an empty Guid
            var foundIngredient = ingredients.Find(ingredientName);
            if (foundIngredient != null)
            {
                // Once a mapping error is flagged, later mapped ingredients are skipped, because
                // the sample is discarded anyway; the loop only continues so that every unknown
                // name gets reported.
                if (hasErrorsInSingleRecipe)
                {
                    continue;
                }

                ingredient = foundIngredient;
                // File concentrations are scaled by 100, so 0.25 becomes 25; ValidateRecipeAmounts
                // compares unscaled file values as shares of their total, so the factor cancels
                // out there.
                ingredientHeavyInkConcentrationBasicMaterial = 100 * ifrxRecipe.IngredientHeavyInkConcentrationBasicMaterial(i);
            }
            else if (ingredientName.Equals(template.ColorantSet.SolventName, StringComparison.InvariantCultureIgnoreCase))
            {
                ingredient = ingredientFactory.CreateSolvent();
                ingredientHeavyInkConcentrationBasicMaterial = 100 * ifrxRecipe.IngredientHeavyInkConcentrationBasicMaterial(i);
            }
            else
            {

                var displayMessage = new StringBuilder();
                displayMessage.AppendLine(LiteralsResx.MAPPINGERROR);
                displayMessage.AppendLine(string.Format(LiteralsResx.Ingredient0NotFoundInColorantSetWhitespacesAndUpperLowerCaseIgnored, ingredientName));
                progress?.Report(new ProgressInformation(displayMessage.ToString(), ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
                // Flagging and continuing lets one pass report every unmapped name instead of only
                // the first.
                hasErrorsInSingleRecipe = true;
                continue;
            }

            // The closest viscosity calibration for the template's formulation parameters supplies
            // the viscosity, solvent and ink concentration arguments. Without a calibration those
            // arguments are null and the unit defaults to mPas.
            var viscosity = viscosityService.GetClosestViscosityCalibration(template.FormulationParameters, ingredient, progress);
            // Line numbers start at 1 in file order. The display name falls back from trade name
            // to name, and the product code falls back the same way. The scaled amount fills all
            // three amount arguments.
            var sr = solidRecipeFactory.Create(
                i + 1, ingredient.Oid, ingredient.IngredientType, string.IsNullOrWhiteSpace(ingredient.TradeName) ? ingredient.Name : ingredient.TradeName, 0, ingredient.BindConc, ingredient.Conc,
                ingredient.Density, 0, 0, viscosity?.Viscosity1.GetValueOrDefault(1), viscosity?.GetSolvConcOrDefault(), viscosity?.GetInkConcOrDefault(), viscosity?.GetViscosityUnitOrDefault() ?? VISCOSITY_UNIT.mPas
                , EXPERTSYSTEM_RATING.COMPATIBLE, ingredient.GlobalPrice ?? 0.0M, false, ingredient.DisplayColorOverWhiteBlack, ingredient.ColorIndex, ingredient.ColorGroup.GetValueOrDefault(), ingredient.InkPasteConc, ingredient.ProductCode ?? (string.IsNullOrWhiteSpace(ingredient.TradeName) ? ingredient.Name : ingredient.TradeName)
                , "", "", false, ingredientHeavyInkConcentrationBasicMaterial, ingredientHeavyInkConcentrationBasicMaterial, ingredientHeavyInkConcentrationBasicMaterial, null, null);
            solidRecipes.Add(sr);
        }

        double amoutOfSolvent = 0;
        // SingleOrDefault throws when more than one line carries the solvent oid, and the binder
        // lookup below does the same for several binders; CreateRecipes catches this and skips the
        // recipe.
        var solventSR = solidRecipes.SingleOrDefault(r => r.IngredientOid == INGREDIENT_GUID.SOLVENT_OID);
        if (solventSR != null)
        {
            if (solventSR.HeavyInkAmount != null)
            {
                amoutOfSolvent = solventSR.HeavyInkAmount.Value;
            }
            solidRecipes.Remove(solventSR);
        }

        // The solvent amount is folded into the binder line, so binder 30 plus solvent 10 gives
        // 40. A binder line with a null amount stays null. Without any binder line the solvent
        // amount is dropped here and restored on a blank binder during validation.
        var solidSR = solidRecipes.SingleOrDefault(r => r.IngredientType == IngredientType.Binder);
        if (solidSR != null) //solid can be null and it should
        {
            solidSR.HeavyInkAmount += amoutOfSolvent; // COL-11023 need to add solvent amount to the solid
        }

        // Any unmapped ingredient name discards the sample here, before the sample is created or
        // validated.
        if (hasErrorsInSingleRecipe)
        {
            return null;
        }

        // The sample gets the REJECTED status through GetStatusOrDefault, the predicted
        // colorimetry type and the template target thickness, not the per-recipe thickness
        // computed later in CreateRecipe.
        var predicted = sampleFactory.Create(SAMPLE_TYPE.COLORIMETRY, "", ifrxRecipe.PredictedSampleName(),
            ifrxRecipe.PredictedSampleMemo(), ifrxRecipe.PredictedSampleCreationDate(),
            ifrxRecipe.PredictedSampleCreationDate(), SampleLifeCycleStatus.GetStatusOrDefault(SampleLifeCycleStatusEnum.REJECTED), new List<Measurement> { measurement },
            substrate, COLORIMETRY_SAMPLE_TYPE.PREDICTED, solidRecipes, null, template.TargetSample.Thickness,
            null, null, null, null, null, null, null, null, null, null, null, null, null, new BlobSample(), null);
        // When the file gives no predicted sample name, the recipe name is used.
        if (string.IsNullOrWhiteSpace(predicted.Name))
        {
            predicted.Name = recipeName;
        }

        // Runs before validation, which reads the sample's solid recipe lines as they stand
        // afterwards.
        predicted.Rearrange();

        // Validate recipe
        if (!ValidateRecipeAmounts(ifrxRecipe, predicted, currentRecipeCount, totalRecipeCount, ref hasErrorsInSingleRecipe, ingredients, template, progress))
        {
            return null;
        }

        return predicted;
    }

    /// <summary>
    /// Validates the recipe amounts between the imported ifrx recipe and the created predicted sample.
    /// </summary>
    /// <param name="ifrxRecipe">The ifrx recipe</param>
    /// <param name="predicted">The colibri predicted sample</param>
    /// <param name="currentRecipeCount">The current recipe count</param>
    /// <param name="totalRecipeCount">The total recipe count</param>
    /// <param name="hasErrorsInSingleRecipe">has errors in single recipe</param>
    /// <param name="ingredients">The ingredients</param>
    /// <param name="template">The template</param>
    /// <param name="progress">The progress</param>
    /// <returns></returns>
    private bool ValidateRecipeAmounts(InkFormulationRecipe ifrxRecipe, Sample predicted, int currentRecipeCount, int totalRecipeCount, ref bool hasErrorsInSingleRecipe, IfrxIngredientMap ingredients, Result template, IProgress<ProgressInformation>? progress)
    {
        // importedRecipe holds raw file fractions keyed by ingredient oid, and validationRecipe
        // holds the sample's heavy ink amounts. Each entry is compared as a share of its own
        // total, so the factor of 100 used when building the sample does not matter.
        var importedRecipe = new Dictionary<Guid, double>();
        var validationRecipe = new Dictionary<Guid, double>();
        // The first total sums every file line that was mapped or is the solvent; the second sums
        // the sample's non-null amounts.
        var validationSolventRecipeAmount = 0.0;//Solid calculation
        var validationSolidRecipeAmount = 0.0;

        // Holds the solvent's raw file fraction, or 0 when the file has none; it is added to the
        // binder's share to mirror the fold done in CreatePredictedSample.
        double blackConcCorrectionFactor = 0.0;
        var binderOid = Guid.Empty;

        // Two file lines that map to the same ingredient make Dictionary.Add throw, and
        // CreateRecipes reports that as an error for this recipe.
        for (var i = 0; i < ifrxRecipe.IngredientCount(); i++)
        {
            var ingredientName = StringHelper.RemoveWhitespaces(ifrxRecipe.IngredientName(i)).ToLowerInvariant();
            //At this point the ingredient is not supposed to be an empty Guid
            var ingredient = ingredients.Find(ingredientName);
            // When several binders are listed, the last one in file order wins.
            if (ingredient is { IngredientType: IngredientType.Binder })
            {
                binderOid = ingredient.Oid;
            }

            if (ingredientName.Equals(template.ColorantSet.SolventName, StringComparison.InvariantCultureIgnoreCase))
            {
                blackConcCorrectionFactor = ifrxRecipe.IngredientHeavyInkConcentrationBasicMaterial(i);
                validationSolventRecipeAmount += blackConcCorrectionFactor;
            }
            else if (ingredient is null)
            {
                log.WarnFormat("Cannot find ingredient '{0}'.", ingredientName);
            }
            else
            {
                // SolidRecipe added contains the relative part (enough to be calculated)
                importedRecipe.Add(ingredient.Oid, ifrxRecipe.IngredientHeavyInkConcentrationBasicMaterial(i));
                validationSolventRecipeAmount += ifrxRecipe.IngredientHeavyInkConcentrationBasicMaterial(i);
            }
        }

        // binderOid is still Guid.Empty when no binder was found, so the lookup fails and
        // binderAmountInIfrx stays 0.
        if (!importedRecipe.TryGetValue(binderOid, out var binderAmountInIfrx)) // #7880 alow for no data in the ifrx.
        {
            var fwName = ifrxRecipe.Header?.Name ?? "<?>";
            // A blank binder is added to the sample and carries the solvent amount times 100. For
            // example, solvent 0.1 gives 10, matching the imported binder share of 0 + 0.1.
            binderOid = AddBlankBinder(predicted, ingredients, template, importedRecipe);
            var blankBinderOid = binderOid;
            predicted.SolidRecipes.First(sr => sr.IngredientOid == blankBinderOid).HeavyInkAmount = 100 * blackConcCorrectionFactor; // COL-11023
            log.InfoFormat("Missing binder for recipe '{0}'. Added zero binder.", fwName);
        }

        // Example: binder 0.3 and solvent 0.1 in the file give an imported binder share of 0.4,
        // matching the sample's binder of 30 + 10 = 40.
        var importedBinderFraction = binderAmountInIfrx + blackConcCorrectionFactor;
        importedRecipe[binderOid] = importedBinderFraction; // COL-11023

        // Lines with a null amount are left out, which can make the two counts below differ.
        foreach (var sr in predicted.SolidRecipes)
        {
            if (sr.HeavyInkAmount != null)
            {
                validationRecipe.Add(sr.IngredientOid, sr.HeavyInkAmount.Value);
                validationSolidRecipeAmount += sr.HeavyInkAmount.Value;
            }
        }

        // The message reports the sample's full line count, which still includes lines with null
        // amounts.
        if (importedRecipe.Count != validationRecipe.Count)
        {
            var displayMessageRecipeName = ifrxRecipe.RecipeName();
            var displayMessage = string.Format(LiteralsResx.ERRORInRecipe0NoOfIngredientsIfrx1Colibri2, displayMessageRecipeName, importedRecipe.Count, predicted.SolidRecipes.Count);
            progress?.Report(new ProgressInformation(displayMessage, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            hasErrorsInSingleRecipe = true;
        }

        // Each pair of shares must agree within 0.0001. With file pigment 0.6 and binder 0.4 over
        // a total of 1.0, against sample amounts 60 and 40 over 100, both pairs match. An imported
        // oid missing from the sample makes the indexer throw, and CreateRecipes reports that.
        foreach (var ingredientFraction in importedRecipe)
        {
            var fractionIfrx = ingredientFraction.Value / validationSolventRecipeAmount;
            var fractionRecipe = validationRecipe[ingredientFraction.Key] / validationSolidRecipeAmount;
            if (!(Math.Abs(fractionIfrx - fractionRecipe) < 0.0001))
            {
                var displayMessageRecipeName = ifrxRecipe.RecipeName();
                var displayMessage = string.Format(LiteralsResx.ERRORIngredientAmountsNotCorrectlyImportedIn0IngredientName1ConcIfrx2ConcColibri3, displayMessageRecipeName, ingredientFraction.Key, fractionIfrx, fractionRecipe);
                progress?.Report(new ProgressInformation(displayMessage, ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
                hasErrorsInSingleRecipe = true;
            }
        }

        // Mismatches surface through the progress reports and the ref flag, which CreateRecipes
        // checks to drop the recipe.
        return true;
    }

    /// <summary>
    /// Adds the blank binder.
    /// </summary>
    /// <param name="predicted">The predicted sample</param>
    /// <param name="ingredients">The ingredienth</param>
    /// <param name="template">The template for context</param>
    /// <param name="importedRecipe">the recipe which has been imported from ifrx</param>
    /// <returns>The guid of the newly added binder.</returns>
    /// <exception cref="InvalidOperationException">No binder found for missing binder in colorant set.</exception>
    private Guid AddBlankBinder(Sample predicted, IfrxIngredientMap ingredients, Result template, Dictionary<Guid, double> importedRecipe)
    {
        // Takes the first mandatory binder from the template's combinatorics ingredients. When
        // there is none the oid is Guid.Empty, the map lookup finds nothing, and the exception
        // reaches CreateRecipes, which skips the recipe.
        var binderOid = template.CombinatoricsParameters.Ingredients.FirstOrDefault(i => i.IngredientType == IngredientType.Binder && i.Mandatory)?.IngredientOid ?? Guid.Empty;
        var binderIngredient = ingredients.FromOid(binderOid);
        if (binderIngredient == null)
        {
            throw new InvalidOperationException("No binder found in the list of ingredients!");
        }
        // Positioned after the existing lines, using the current line count, with zero amounts;
        // the caller overwrites both the sample amount and the importedRecipe entry right after
        // this returns.
        var binder = solidRecipeFactory.Create(predicted.SolidRecipes.Count, binderIngredient, template.FormulationParameters, 0, 0, 0, false, "Blank", false);
        binder.HeavyInkAmount = 0;
        predicted.AddSolidRecipe(binder);
        predicted.Rearrange();
        importedRecipe.Add(binder.IngredientOid, binder.GetAmount(AmountTypeEnum.HeavyInk));
        return binder.IngredientOid;
    }

    /// <summary>
    /// Creates a colibri sample out of the ifrx recipe.
    /// </summary>
    /// <param name="ifrxRecipe">The ifrx recipe</param>
    /// <param name="predictedSample">The shall match predictedSample to the ifrx</param>
    /// <param name="currentRecipeCount">The current recipe count</param>
    /// <param name="totalRecipeCount">The total recipe count</param>
    /// <param name="progress">The sample</param>
    /// <returns></returns>
    private Sample? CreatePhysicalSample(InkFormulationRecipe ifrxRecipe, Sample predictedSample, ref int currentRecipeCount, ref int totalRecipeCount, IProgress<ProgressInformation>? progress)
    {
        // Reuses the predicted measurement's spectrum condition, so geometry, format, instrument
        // and Predicted origin all come from the predicted data; CreatePredictedSample creates
        // that sample with exactly one measurement.
        var spectrumCondition = predictedSample.Measurements[0].SpectrumCondition() as SpectrumCondition;
        if (!ifrxRecipe.TryGetPhysicalSampleSpectrumOverWhite(out var overwhiteArray))
        {
            var recipeName = ifrxRecipe.RecipeName();
            var message = string.Format(LiteralsResx.WarningForMissingOverWhiteSpectrum, recipeName);
            // A missing physical over-white spectrum is only a warning: the recipe carries on
            // without a physical sample or a second sequence.
            progress?.Report(new ProgressInformation(message, ProgressInfoType.Warning, 0, currentRecipeCount, totalRecipeCount));
            return null;
        }

        // Unlike the predicted sample, an absent over-black spectrum here gives an empty list
        // rather than null.
        var overblackList = new List<double[]>();
        if (ifrxRecipe.TryGetPhysicalSampleSpectrumOverBlack(out var overblackArray))
        {
            overblackList.Add(overblackArray);
        }

        var measurement = measurementFactory.Create(spectrumCondition, new List<double[]> { overwhiteArray }, overblackList, ifrxRecipe.StandardCreationDate());
        measurement.ColibriUser = ifrxRecipe.StandardOwner();
        // Starts from the predicted sample through the factory's Clone. Its measurements are
        // cleared and replaced by the physical one, and the Lab values and preview are
        // recalculated from that measurement.
        Sample sample = sampleFactory.Clone(predictedSample);
        sample.Measurements.ClearIKnowWhatIAmDoing();
        sample.AddMeasurement(measurement);
        AbstractSampleExtensions.CalculateLabAndColorPreview(sample, true, colorCoordinateCalculator, log);
        sample.BatchAmount = 100;
        return sample;
    }

    /// <summary>
    /// Gets a colorn spectrum condition from the given ifrx parameters.
    /// </summary>
    /// <param name="ifrxRecipe">The ifrx recipe</param>
    /// <param name="ifrxGeometry">The ifrx geometry</param>
    /// <param name="ifrxSpectrum">The number of values</param>
    /// <param name="ifrxGloss">The ifrx gloss code</param>
    /// <param name="ifrxInstrumentType">The ifrxInstrumentType</param>
    /// <param name="ifrxSerialNumber">The ifrxSerialNumber</param>
    /// <param name="physicalFilter">The physicalFilter</param>
    /// <param name="currentRecipeCount">The current recipe count</param>
    /// <param name="totalRecipeCount">The total recipe count</param>
    /// <param name="progress">The progress</param>
    /// <returns>a spectrum condition</returns>
    private SpectrumCondition? GetSpectrumCondition(InkFormulationRecipe ifrxRecipe, string ifrxGeometry, int ifrxSpectrum, string ifrxGloss, string ifrxInstrumentType, string ifrxSerialNumber, string physicalFilter, ref int currentRecipeCount, ref int totalRecipeCount, IProgress<ProgressInformation>? progress)
    {
        // Unknown geometry codes are reported but do not stop the recipe, because the wildcard
        // geometry is used instead. An unknown value count falls back to the wildcard spectrum
        // format in the same way. Neither report sets the recipe error flag.
        var ifrxGeometryType = InkFormulationGeometryType.TryGetFromInkFormulationCode(ifrxGeometry);
        GeometryType geometry;
        if (ifrxGeometryType == null)
        {
            var displayMessage = new StringBuilder();
            displayMessage.AppendLine(LiteralsResx.ErrorInInstrumentGeometry);
            displayMessage.AppendLine(string.Format(LiteralsResx.UnknownGeometryFromIfrxFile, ifrxGeometry, ifrxRecipe.RecipeName()));
            progress?.Report(new ProgressInformation(displayMessage.ToString(), ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            geometry = GeometryType.Wildcard;
        }
        else
        {
            geometry = ifrxGeometryType.Geometry;
        }

        // Maps the number of spectral values to a spectrum format; a count without a matching
        // format gives null.
        var colibriSpectrumFormat = SpectrumFormat.GetColibriSpectrumFormat(ifrxSpectrum);

        if (colibriSpectrumFormat == null)
        {
            var displayMessage = new StringBuilder();
            displayMessage.AppendLine(LiteralsResx.ErrorInSpectrumFormat);
            displayMessage.AppendLine(string.Format(LiteralsResx.SpectrumFormatFromIfrxFile, ifrxSpectrum, ifrxRecipe.RecipeName()));
            progress?.Report(new ProgressInformation(displayMessage.ToString(), ProgressInfoType.Error, 0, currentRecipeCount, totalRecipeCount));
            colibriSpectrumFormat = SpectrumFormat.Wildcard;
        }

        // Unknown gloss codes fall back to a default specular setting without any report.
        var specularType = InkFormulationSpecularType.FromInkFormulationCodeOrDefault(ifrxGloss).Specular;
        var physicalFilterType = InkFormulationFilterType.TryGetFromCode(physicalFilter);
        FilterType filter;
        if (physicalFilterType != null)
        {
            filter = physicalFilterType.Filter;
        }
        else
        {
            // Without a recognised physical filter code, the filter registered under the default
            // code is used.
            filter = FilterType.GetFilterTypeByCode(FilterType.DefaultCode()) !;
        }
        // #8055 try guess instrument type by serial no.
        var instrumentType = string.IsNullOrEmpty(ifrxInstrumentType) ? InstrumentType.UNKNOWN : instrumentTypeService.GetClosestInstrumentType(ifrxInstrumentType);

        // The origin is Predicted for every condition built here, including the standard's. The
        // first filter code of the chosen filter, or null, and the bandpass state guessed from the
        // instrument type complete the condition.
        return spectrumConditionFactory.Create(colibriSpectrumFormat, geometry, specularType, SpectrumOriginType.Predicted, instrumentType, ifrxSerialNumber, null, filter, null, filter.FilterCodes.FirstOrDefault(), instrumentType.GuessBandpassCorrectedState());
    }
}
