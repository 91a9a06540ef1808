/*
 * Serves one color-quality job, held in memory, to recipe-edit code that expects the dataset-based
 * persistence API, and writes the edited recipe back to that job. Initialize builds a corrected
 * recipe from the job's active sequences and fills the sample cache, the shared-blob cache and a
 * ResultDS; GetSampleDS and GetResultDS then read only from these. Save calls all go through
 * HandleSave. A sample save stores the latest non-deleted predicted sample rows, and a later
 * ResultDS save uses them to write the predicted spectrum and ingredients into a freshly loaded
 * copy of the job. The caller must therefore call Initialize, then save the samples, then save the
 * results; most other interface members throw NotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Computation.Matching.Calculation;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Biz.Datasets;

namespace Selratia.Data.Core;

public class ColorQualityForRecipeEditPersistenceManager : ISelratiaPersistenceManager, IDisposable
{
    /// <summary>
    /// Used only to expose the read-only connection string through ConnectionString.
    /// </summary>
    private readonly IUserDbConnection userDbConnection;
    /// <summary>
    /// Held as the concrete type because the constructor casts the injected interface; any other
    /// implementation makes the constructor throw InvalidCastException.
    /// </summary>
    private readonly JobRecipeCorrector jobRecipeCorrector;
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly IStandardFactory standardFactory;
    private readonly ISavePipeline<Domain.DbEntities.JobAggregate.Result> resultSavePipeline;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
    private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
    private readonly IColibriLogger colibriLogger;
    private readonly IFormulationService formulationService;
    /// <summary>
    /// The job passed to Initialize; on save only its Oid is used, to reload the current stored job
    /// from the repository.
    /// </summary>
    private Domain.DbEntities.ColorQualityAggregate.ColorQuality? colorQuality;
    /// <summary>
    /// Samples keyed by Oid, filled during Initialize and read by GetSampleDS; with TryAdd the
    /// first instance stored for an Oid is kept.
    /// </summary>
    private readonly Dictionary<Guid, Domain.DbEntities.SampleAggregate.AbstractSample> sampleCache = new();
    /// <summary>
    /// Measurement name used to pick the target measurement during Initialize.
    /// </summary>
    private string? targetId;
    /// <summary>
    /// Measurement name that identifies both the sequence and the physical measurement to update
    /// when a result is saved.
    /// </summary>
    private string? sampleId;
    /// <summary>
    /// Blob strings tagged with their BlobType, keyed by the Oid of the parameter object they came
    /// from; the first entry per Oid wins.
    /// </summary>
    private readonly Dictionary<Guid, SharedBlobEntry> sharedBlobCache = new();
    /// <summary>
    /// Built once by Initialize, with one row per recipe result; GetResultDS returns it whatever
    /// Oid is asked for.
    /// </summary>
    private ResultDS? resultDs;
    /// <summary>
    /// Taken from the target measurement during Initialize; needed to rebuild a measurement from
    /// the saved predicted spectra.
    /// </summary>
    private Domain.DbEntities.SampleAggregate.SpectrumCondition? mySpectrumCondition;
    private Domain.DbEntities.JobAggregate.Recipe? myRecipe;
    /// <summary>
    /// Guards the field assignments and cache filling in Initialize.
    /// </summary>
    private readonly LockObject lockObject = new();
    /// <summary>
    /// Pending predicted sample rows from the last sample save; a ResultDS save consumes them and
    /// clears this field once the write succeeds.
    /// </summary>
    private SampleBO[]? lastSavedPredictedSampleRows;
    /// <summary>
    /// Resolved during Initialize; supplies the amount type used for the standard and for
    /// ingredient amounts on save.
    /// </summary>
    private Domain.DbEntities.ColorantSetAggregate.ColorantSet? colorantSet;

    public ColorQualityForRecipeEditPersistenceManager(
        IUserDbConnection userDbConnection,
        IJobRecipeCorrector jobRecipeCorrector,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        IStandardFactory standardFactory,
        ISavePipeline<Domain.DbEntities.JobAggregate.Result> resultSavePipeline,
        IColorQualityRepository colorQualityRepository,
        IJobRecipeIngredientFactory jobRecipeIngredientFactory,
        IJobMeasurementFactory jobMeasurementFactory,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
        IColibriLogger colibriLogger,
        IJobMeasurementDataFactory jobMeasurementDataFactory,
        IFormulationService formulationService)
    {
        this.userDbConnection = userDbConnection;
        // Explicit cast: the corrector methods used below are called on the concrete class.
        this.jobRecipeCorrector = (JobRecipeCorrector)jobRecipeCorrector;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.standardFactory = standardFactory;
        this.resultSavePipeline = resultSavePipeline;
        this.colorQualityRepository = colorQualityRepository;
        this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.colibriLogger = colibriLogger;
        this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        this.formulationService = formulationService;
    }

    /// <summary>
    /// Must run before any read or save; it sets every field that the save path later checks for
    /// null.
    /// </summary>
    public void Initialize(Domain.DbEntities.ColorQualityAggregate.ColorQuality newColorQuality, string aTargetId, string aSampleId)
    {
        ArgumentNullException.ThrowIfNull(newColorQuality);
        ArgumentNullException.ThrowIfNull(aTargetId);
        ArgumentNullException.ThrowIfNull(aSampleId);

        lock (lockObject)
        {
            colorQuality = newColorQuality;
            targetId = aTargetId;
            sampleId = aSampleId;

            // Collects physical measurements across every active sequence, in sequence order,
            // flattened into one array.
            var firstSequenceJobMeasurementsPhysical = colorQuality.GetActiveSequences()
                .SelectMany(i => i.Measurements)
                .Where(j => j.ClassificationType == Domain.Constants.MeasurementClassificationType.Physical)
                .ToArray();
            // Matches the target measurement by Name against aTargetId; yields null when no name
            // matches.
            var targetJobMeasurement = colorQuality.Target.Measurements
                    .FirstOrDefault(i => i.Name == targetId)
                ;

            // Predicted measurements are gathered the same way; the last one is preferred when the
            // standard is built.
            var firstSequenceJobMeasurementsPredicted = colorQuality.GetActiveSequences()
                .SelectMany(i => i.Measurements)
                .Where(j => j.ClassificationType == Domain.Constants.MeasurementClassificationType.Predicted)
                .ToArray();
            // Single throws InvalidOperationException unless the target has exactly one
            // measurement, so this fallback works only for single-measurement targets.
            if (targetJobMeasurement == null)
            {
                //fallback for task 22006-13, we need to initialize the colorQuality object even if the target is not found 
                targetJobMeasurement = colorQuality.Target.Measurements.Single(); //in this case we choose target arbitrarily since it will not be used in the computation
            }

            // Task.Run(...).Result blocks the calling thread until the asynchronous lookup
            // finishes; running it on the thread pool keeps it off the caller's synchronization
            // context, and a failure arrives wrapped in an AggregateException.
            colorantSet = Task.Run(() => colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(targetJobMeasurement.MeasurementRecipe.ColorantSetOid, CancellationToken.None)).Result;

            // The standard comes from the last predicted measurement, else the last physical one;
            // with predicted [P1, P2] and physical [M1] it uses P2.
            var standard = standardFactory.Create(firstSequenceJobMeasurementsPredicted.LastOrDefault() ?? firstSequenceJobMeasurementsPhysical.LastOrDefault(),
                colorantSet.GetAmountType().Enum);
            // Add, unlike TryAdd, throws ArgumentException if this standard's Oid is already in
            // the cache.
            sampleCache.Add(standard.Oid, standard);
            var substrate = jobRecipeCorrector.GetSubstrate(colorQuality.Substrate);
            var myJobRecipe = jobRecipeCorrector.GetRecipeWithoutPredictedSampleOnFirstSequence(firstSequenceJobMeasurementsPhysical, targetJobMeasurement,
                substrate, colorantSet, standard, targetJobMeasurement.MeasurementRecipe.CalculationParameters.DeltaType.ToDELTA_TYPEEnum());

            // One partial formulation, built from the colorant set, is shared by every result in
            // the loop below.
            var partialFormulation = formulationService.CreatePartialFormulation(colorantSet, CoatingTypeEnum.Undefined);
            foreach (var result in myJobRecipe.Results)
            {
                // Only results that have both a physical and a predicted sample get a batch
                // addition written into their FormulationParameters; the others keep the values
                // the corrector returned.
                if(result.PhysicalSample != null && result.PredictedSample != null)
                {
                    // in case we return the full batch addition we store them into the result and use it as start for the colorant initialize the  FormulationParameters 
                    formulationService.CalculateBatchAddition(partialFormulation, result.PhysicalSample, result.PredictedSample, result.FormulationParameters);
                }
            }

            myRecipe = myJobRecipe;
            // Kept so that UpdateColorQualityOnDatabase can build a measurement with the same
            // spectrum condition as the target.
            this.mySpectrumCondition = jobRecipeCorrector.GetSpectrumCondition(targetJobMeasurement);
            resultDs = new ResultDS();

            // The substrate is cached before any result sample, so it wins over a later sample
            // that has the same Oid.
            TryAddSampleToCache(substrate);

            // Results go through the save pipeline before their blobs are copied and their rows
            // are added to the dataset.
            resultSavePipeline.Process(myJobRecipe.Results);
            foreach (var recipeResult in myJobRecipe.Results)
            {
                HandleBlobs(recipeResult);
                TryAddSampleToCache(recipeResult.StandardSample);
                TryAddSampleToCache(recipeResult.TargetSample);
                TryAddSampleToCache(recipeResult.PhysicalSample);
                TryAddSampleToCache(recipeResult.PredictedSample);
                // A null substrate is skipped, but TargetSample itself is dereferenced here and
                // must be non-null.
                TryAddSampleToCache(recipeResult.TargetSample.Substrate);

                // Rows are added in the order of the recipe's results.
                resultDs.Result.AddResultRow(recipeResult);
            }
        }
    }

    /// <summary>
    /// Ignores null; for a duplicate Oid it keeps the sample stored first, so later instances never
    /// replace it.
    /// </summary>
    private void TryAddSampleToCache(Domain.DbEntities.SampleAggregate.AbstractSample? abstractSample)
    {
        if (abstractSample == null)
        {
            return;
        }

        sampleCache.TryAdd(abstractSample.Oid, abstractSample);
    }

    /// <summary>
    /// For each of the five parameter kinds, copies the shared blob's Data into the result's blob
    /// string, caches it under the parameter object's Oid with its BlobType, and sets the matching
    /// Oid property. Results that share a parameter object are cached once.
    /// </summary>
    private void HandleBlobs(Domain.DbEntities.JobAggregate.Result recipeResult)
    {
        recipeResult.CalculationParametersBlob = recipeResult.SharedBlobCalculationParameters.Data;
        recipeResult.FormulationParametersBlob = recipeResult.SharedBlobFormulationParameters.Data;
        recipeResult.CombinatoricsParametersBlob = recipeResult.SharedBlobCombinatoricsParameters.Data;
        recipeResult.ExpertSystemParametersBlob = recipeResult.SharedBlobExpertSystemParameters.Data;
        recipeResult.TemplateDataBlob = recipeResult.SharedBlobTemplateData.Data;

        // TryAdd leaves an existing entry in place when another result already registered this
        // Oid.
        sharedBlobCache.TryAdd(recipeResult.CalculationParameters.Oid, new SharedBlobEntry(
            BlobType.ResultCalculationParameters,
            recipeResult.CalculationParametersBlob));
        recipeResult.CalculationParametersOid = recipeResult.CalculationParameters.Oid;

        sharedBlobCache.TryAdd(recipeResult.FormulationParameters.Oid, new SharedBlobEntry(
            BlobType.ResultFormulationParameters,
            recipeResult.FormulationParametersBlob));
        recipeResult.FormulationParametersOid = recipeResult.FormulationParameters.Oid;

        sharedBlobCache.TryAdd(recipeResult.CombinatoricsParameters.Oid, new SharedBlobEntry(
            BlobType.ResultCombinatoricsParameters,
            recipeResult.CombinatoricsParametersBlob));
        recipeResult.CombinatoricsParametersOid = recipeResult.CombinatoricsParameters.Oid;

        sharedBlobCache.TryAdd(recipeResult.ExpertSystemParameters.Oid, new SharedBlobEntry(
            BlobType.ResultExpertSystemParameters,
            recipeResult.ExpertSystemParametersBlob));
        recipeResult.ExpertSystemParametersOid = recipeResult.ExpertSystemParameters.Oid;

        sharedBlobCache.TryAdd(recipeResult.TemplateData.Oid, new SharedBlobEntry(
            BlobType.ResultTemplateData,
            recipeResult.TemplateDataBlob));
        recipeResult.TemplateDataOid = recipeResult.TemplateData.Oid;
    }

    /// <summary>
    /// Normalizes the argument and then dispatches on its runtime type; the sample saves and the
    /// result save work together as a two-step handshake through lastSavedPredictedSampleRows.
    /// </summary>
    protected virtual void HandleSave(object? data)
    {
        // Dispose calls this with null, so nothing is written or cleared on disposal.
        if (data == null)
        {
            return;
        }

        // A single row that is marked deleted is ignored entirely.
        if ((data as DataRow)?.RowState == DataRowState.Deleted)
        {
            return;
        }

        object? convertedRows = null;
        // For a DataRow array, only its non-deleted rows go on to the switch, collected in a new
        // list.
        if (data is DataRow[] rows)
        {
            var filteredDataRows = new System.Collections.Generic.List<DataRow>();
            foreach (var dataRow in rows)
            {
                if (dataRow.RowState != DataRowState.Deleted)
                {
                    filteredDataRows.Add(dataRow);
                }
            }
            convertedRows = filteredDataRows;
        }

        // Every argument other than a DataRow array goes to the switch unchanged.
        if (convertedRows == null)
        {
            convertedRows = data;
        }

        switch (convertedRows)
        {
            case ResultDS resultDataSet:
                // A result save writes only when a sample save came first; otherwise it is a
                // no-op. If the write throws, the field is not cleared, because the exception
                // leaves before the reset.
                if (lastSavedPredictedSampleRows != null)
                {
                    // A ResultBO is used as it is; a plain ResultDS is wrapped.
                    UpdateColorQualityOnDatabase(resultDataSet as ResultBO ?? new ResultBO(resultDataSet));
                    lastSavedPredictedSampleRows = null;
                }

                break;
            // The sample cases only record pending rows; nothing reaches the database until a
            // ResultDS is saved.
            case SampleBO[] sampleBO:
                SetLastSavedPredictedSampleRows(sampleBO);
                break;
            // Save(IEnumerable<SampleBO>) gets here only when the argument is a List; any other
            // enumerable type reaches the default branch.
            case System.Collections.Generic.List<SampleBO> sampleBOList:
                SetLastSavedPredictedSampleRows(sampleBOList);
                break;
            // Each non-deleted Sample row is wrapped through SampleImpl, over a SampleBO of the
            // whole dataset, to get one SampleBO per row.
            case SampleDS sampleDs:
                var sampleBOs = new System.Collections.Generic.List<SampleBO>();
                foreach (var sampleRow in sampleDs.Sample.Where(i => i.RowState != DataRowState.Deleted))
                {
                    var sampleImplementation = new Selratia.BusinessObject.SampleImpl(new SampleBO(sampleDs), sampleRow);
                    sampleBOs.Add(sampleImplementation.SampleBO);
                }

                SetLastSavedPredictedSampleRows(sampleBOs);
                break;
            // Any unmatched type throws, with its full type name as the message, or "<?>" when
            // none is available.
            default:
                throw new NotImplementedException(convertedRows?.GetType()?.FullName ?? "<?>");
        }
    }

    /// <summary>
    /// Keeps only the SampleBOs whose first Sample row exists and is not deleted. If none qualify,
    /// the earlier pending rows stay as they were, so a save made only of deleted rows does not
    /// discard them.
    /// </summary>
    private void SetLastSavedPredictedSampleRows(IEnumerable<SampleBO> mySampleRows)
    {
        var found = mySampleRows
            .Where(i => i.Sample.Count > 0 && i.Sample[0].RowState != DataRowState.Deleted)
            .ToArray();
        if (found.Length > 0)
        {
            lastSavedPredictedSampleRows = found;
        }
    }

    /// <summary>
    /// Reloads the job and finds the measurement pair named by sampleId. It rebuilds the predicted
    /// measurement's data from the pending predicted sample's spectra, replaces its ingredient list
    /// with the sample's solid recipes, and saves the job. Any failure is logged and rethrown.
    /// </summary>
    private void UpdateColorQualityOnDatabase(ResultBO resultBo)
    {
        try
        {
            var cancellationToken = CancellationToken.None;

            ArgumentNullException.ThrowIfNull(colorantSet);
            ArgumentNullException.ThrowIfNull(myRecipe);
            ArgumentNullException.ThrowIfNull(colorQuality);

            // Picks the result row with the highest Sequence; rows with sequences 1, 3 and 2 yield
            // the row with 3. Last throws when there are no rows.
            var myResultRow = resultBo.Result.OrderBy(i => i.Sequence).Last();

            // The pending sample must match that row's predicted sample OID; two matches throw
            // InvalidOperationException, and none ends in ArgumentNullException.
            var foundPredictedSample = lastSavedPredictedSampleRows?.SingleOrDefault(i => i.Sample[0].Sample_OID == myResultRow.Predicted_Sample_OID);
            ArgumentNullException.ThrowIfNull(foundPredictedSample);

            // A missing sampleId becomes an empty string, which then has to match a measurement
            // name exactly.
            var originalRequestSampleId = sampleId ?? "";

            // Edits go into the job as it is stored now, not into the instance given to
            // Initialize.
            var reloadedColorQuality = colorQualityRepository.GetSingle(colorQuality.Oid, cancellationToken);
            var sequence = GetSequence(reloadedColorQuality, originalRequestSampleId);

            // Within the chosen sequence there must be exactly one physical measurement with that
            // name.
            var foundPhysical = sequence.Measurements.SingleOrDefault(i => i.ClassificationType == Domain.Constants.MeasurementClassificationType.Physical
                                                                           && i.Name == originalRequestSampleId);
            ArgumentNullException.ThrowIfNull(foundPhysical);

            // The predicted measurement is paired with the physical one by Id; the null check
            // waits until just before it is used.
            var foundPredicted = sequence.Measurements.SingleOrDefault(i => i.ClassificationType == Domain.Constants.MeasurementClassificationType.Predicted && i.Id == foundPhysical.Id);

            var owList = new System.Collections.Generic.List<double[]>();
            var obList = new System.Collections.Generic.List<double[]>();
            // Only spectrum index 0 is taken; a missing spectrum leaves its list empty, and the
            // importer receives empty lists rather than nulls.
            var ow = foundPredictedSample.GetOverWhiteSpectrumY(0);
            var ob = foundPredictedSample.GetOverBlackSpectrumY(0);
            if (ow != null)
            {
                owList.Add(ow);
            }

            if (ob != null)
            {
                obList.Add(ob);
            }

            var myMeasurement = ifrxImporterMeasurementFactory.Create(mySpectrumCondition ?? throw new Exception("Spectrum condition not defined"), owList, obList, null);
            // Custom properties without a PropertyTypeId are dropped; duplicate ids make
            // ToDictionary throw ArgumentException.
            var myCustomProperties = foundPhysical.DomainCustomProperties.Where(d => d.PropertyTypeId != null)
                .ToDictionary(i => i.PropertyTypeId!, j => j);

            // The measurement is built with physical classification only to get its data; that
            // data then replaces the predicted measurement's data.
            var fp = jobMeasurementFactory.CreateFromClassicMeasurement(SpectrumMapper.ToCQMeasurement(myMeasurement),
                reloadedColorQuality.JobTypeEnum, foundPhysical.Thickness, foundPhysical.Thickness, Domain.Constants.MeasurementClassification.Physical, "",
                foundPhysical.KubelkaMunkBoundaryCondition, myCustomProperties);

            ArgumentNullException.ThrowIfNull(foundPredicted);
            var abstractJobMeasurementData =
                fp.GetDataAs<Domain.DbEntities.ColorQualityAggregate.AbstractJobMeasurementData>();
            ArgumentNullException.ThrowIfNull(abstractJobMeasurementData);
            foundPredicted.SetJobMeasurementData(
                jobMeasurementDataFactory.Create(abstractJobMeasurementData));

            // Ingredients follow the recipe order, with amounts in the colorant set's amount type
            // and the rating reset to UNDEFINED. A price is taken only from a concrete
            // SolidRecipe, and is the default otherwise.
            var solidRecipes = foundPredictedSample.Sample[0].GetOrderedSolidRecipes();
            var ingredients = new System.Collections.Generic.List<Domain.DbEntities.ColorQualityAggregate.JobRecipeIngredient>();
            foreach (var r in solidRecipes)
            {
                var ingredient = jobRecipeIngredientFactory.Create(
                    r.IngredientOid,
                    r.IngredientName,
                    r.GetColorPreview(),
                    r.GetIngredientType(),
                    r.GetIngredientColorGroup(),
                    r.GetAmount(colorantSet.GetAmountType().Enum),
                    r.GetSequence(),
                    EXPERTSYSTEM_RATING.UNDEFINED,
                    r.GetIngredientBindConcOrDefault(),
                    r.GetIngredientConcOrDefault(),
                    r.GetIngredientDensityOrDefault(),
                    r.GetViscosityOrDefault(),
                    r.GetSolvConcOrDefault(),
                    r.GetInkConcOrDefault(),
                    r.GetViscosityUnitOrDefault(),
                    r.GetIsFixedOrDefault(),
                    (r as Selratia.Domain.DbEntities.SampleAggregate.SolidRecipe)?.IngredientPrice ?? default,
                    r.ProductCode,
                    r.GetLotNo(),
                    r.GetComment(),
                    r.GetConcentrationFactorOrDefault(),
                    r.GetHeavyInkViscosityOrDefault(),
                    r.GetInkPasteConcOrDefault(),
                    r.GetInkTechBinderConcOrDefault());

                ingredients.Add(ingredient);
            }


            ArgumentNullException.ThrowIfNull(foundPredicted.MeasurementRecipe);
            // The ingredient list is replaced as a whole, not merged, so ingredients removed in
            // the edit disappear from the job.
            foundPredicted.MeasurementRecipe.Ingredients.DeleteAllItems();
            foundPredicted.MeasurementRecipe.AddIngredients(ingredients);

            colorQualityRepository.Save(reloadedColorQuality, cancellationToken);
            colibriLogger.InfoFormat("Recipe-edited saved inside ColorQuality job '{0}' ({1})", reloadedColorQuality.Name, reloadedColorQuality.Oid);
        }
        catch (Exception e)
        {
            colibriLogger.Error("Could not save edited recipe as color quality job.", e);
            throw;
        }
    }

    /// <summary>
    /// Requires exactly one active sequence that contains a measurement with the given name; none
    /// throws ArgumentNullException, and more than one makes SingleOrDefault throw
    /// InvalidOperationException.
    /// </summary>
    private static Domain.DbEntities.ColorQualityAggregate.JobSequence GetSequence(
        Domain.DbEntities.ColorQualityAggregate.ColorQuality reloadedColorQuality, string originalRequestSampleId)
    {
        var foundSequence = reloadedColorQuality.GetActiveSequences()
            .SingleOrDefault(i => i.Measurements.Any(j => j.Name == originalRequestSampleId));

        ArgumentNullException.ThrowIfNull(foundSequence);

        return foundSequence;
    }

    /// <summary>
    /// HandleSave(null) returns at once, so disposing neither writes pending rows nor clears any
    /// state.
    /// </summary>
    public void Dispose()
    {
        HandleSave(null);
    }

    public string ConnectionString => userDbConnection.ReadonlyColibriDbConnection.ConnectionString;

    /// <summary>
    /// Ignores folderOid and returns a FolderBO with one row whose value is the folder type's
    /// numeric value.
    /// </summary>
    public FolderBO GetFolderBO(FolderType folderType, Guid folderOid)
    {
        var retVal = new FolderBO();
        retVal.AddFolderRow((int)folderType.Enum);
        return retVal;
    }

    /// <summary>
    /// This member and the other stubs like it are unsupported for an in-memory job and throw
    /// NotAvailableException.
    /// </summary>
    public FolderBO GetChildFolderBO(FolderType folderType, Guid parentFolderOid)
    {
        throw new NotAvailableException();
    }

    public UserGroupDS GetUserGroupDS(Guid userGroupOid)
    {
        throw new NotAvailableException();
    }

    public ColibriUserDS GetSelratiaUserDS()
    {
        throw new NotAvailableException();
    }

    public RoleDS GetRoleDS()
    {
        throw new NotAvailableException();
    }

    public RoleDS GetUserRoleDS(Guid userOid)
    {
        throw new NotAvailableException();
    }

    /// <summary>
    ///     Retrieves a cached Sample by its OID.
    /// </summary>
    /// <param name="sampleOid">The OID of the Sample.</param>
    /// <returns>A SampleBO that contains the Sample with its spectra and recipes.</returns>
    public SampleBO GetSampleDS(Guid sampleOid)
    {
        // Only samples cached during Initialize can be returned; any other Oid throws.
        if (!sampleCache.TryGetValue(sampleOid, out var sample))
        {
            throw new InvalidOperationException($"{sampleOid} not found in samples");
        }

        var ds = new SampleDS();

        var sampleRow = ds.Sample.AddSampleRow(sample);

        var bo = new SampleBO(ds);

        // Single requires the sample to have exactly one measurement; zero or several throw
        // InvalidOperationException.
        var m = sample.Measurements.Single();
        var spectrumCondition = m.GetSpectrumCondition();
        bo.SpectrumConditions.AddSpectrumConditionsRow(spectrumCondition);

        // The over-white spectrum is always added; the over-black spectrum is paired with it only
        // when the measurement has one.
        var over = m.GetSpectrum();
        var overBlack = over.OverblackSpectrum;

        var owBO = new SpectrumBO();
        owBO.SpectrumConditions.AddSpectrumConditionsRow(spectrumCondition);
        owBO.AddSpectrum(over.SpectralData);

        if (overBlack == null)
        {
            bo.AddOrReplaceOverWhiteSpectrum(owBO);
        }
        else
        {
            var ob = new SpectrumBO();
            ob.SpectrumConditions.AddSpectrumConditionsRow(spectrumCondition);
            ob.AddSpectrum(overBlack.SpectralData);

            bo.AddOrReplaceOverWhiteBlackSpectrum(owBO, ob);
        }

        //add recipes
        if (sample is Domain.DbEntities.SampleAggregate.Sample myColorQualitySample)
        {
            foreach (var solidRecipe in myColorQualitySample.GetOrderedSolidRecipes())
            {
                // Each ordered solid recipe is cast to SolidRecipe; an entry of another type
                // throws InvalidCastException.
                bo.SolidRecipe.AddSolidRecipeRow(sampleRow, (Domain.DbEntities.SampleAggregate.SolidRecipe)solidRecipe);
            }
        }

        return bo;
    }

    public SampleBO GetSamplesByListOfSampleOIDs(ICollection<Guid> sampleOiDs)
    {
        throw new NotAvailableException();
    }

    public SampleBO GetSampleDSByFolder(Guid folderOid)
    {
        throw new NotAvailableException();
    }

    public SampleBO GetSampleDSByFullShade(Guid fullShadeOid)
    {
        throw new NotAvailableException();
    }

    public SampleDS GetSampleDSByGroupingSample(Guid groupingSampleOid)
    {
        throw new NotAvailableException();
    }

    public SampleDS GetSampleDSByMasterStandard(Guid masterStandardOid)
    {
        throw new NotAvailableException();
    }

    public SampleDS GetSampleDSByResultDS(ResultDS result)
    {
        throw new NotAvailableException();
    }

    public SampleDS GetSampleDSByJob(Guid jobOid)
    {
        throw new NotAvailableException();
    }

    public ResultDS GetResultDS(Guid resultOid)
    {
        // Returns the dataset built by Initialize for any Oid; it throws if Initialize has not run
        // yet.
        return resultDs ?? throw new NullReferenceException("Not initialized");
    }

    public ResultDS GetResultDSByFolder(Guid folderOid)
    {
        throw new NotAvailableException();
    }

    public PropertiesDS GetPropertiesDS(CustomPropertiesType tableType, Guid recordOid, int sequence)
    {
        throw new NotAvailableException();
    }

    public Guid GetSelratiaUserOIDByUserName(string userName)
    {
        throw new NotAvailableException();
    }

    public ColorantSetListDS GetColorantSetListDS()
    {
        throw new NotAvailableException();
    }

    public ColorantSetDS GetColorantSetDS(Guid colorantSetOid)
    {
        throw new NotAvailableException();
    }

    public SpectrumConditionsDS GetSlots()
    {
        throw new NotAvailableException();
    }

    public SpectrumConditionsDS GetSlots(bool showOnlyActive)
    {
        throw new NotAvailableException();
    }

    public TranslationDS GetTranslationDS()
    {
        throw new NotAvailableException();
    }

    public StatusDS GetAllStatus()
    {
        throw new NotAvailableException();
    }

    public void Save(FolderDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(UserGroupDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(RoleDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(ColibriUserDS ds)
    {
        throw new NotAvailableException();
    }

    /// <summary>
    /// Returns true even when HandleSave kept no rows.
    /// </summary>
    public bool Save(SampleDS ds)
    {
        HandleSave(ds);
        return true;
    }

    public void Save(IEnumerable<SampleBO> samples)
    {
        HandleSave(samples);
    }

    /// <summary>
    /// The step that actually triggers a database write, provided sample rows are pending.
    /// </summary>
    public void Save(ResultDS ds)
    {
        HandleSave(ds);
    }

    public void Save(PropertiesDS properties)
    {
        HandleSave(properties);
    }

    public void Save(ColorantSetDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(StatusDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(ImageDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(DesignDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(BrandDS ds)
    {
        throw new NotAvailableException();
    }

    public void Save(FeasibilityDS ds)
    {
        throw new NotAvailableException();
    }

    public void Search(BrandSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(BrandSearchDS searchDs, bool appendWildcardsToName)
    {
        throw new NotAvailableException();
    }

    public void Search(JobSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(JobSearchDS searchDs, bool appendWildcardsToId)
    {
        throw new NotAvailableException();
    }

    public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName)
    {
        throw new NotAvailableException();
    }

    public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties)
    {
        throw new NotAvailableException();
    }

    public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName,
        bool appendWildcardsToCustomProperties, bool allGroups)
    {
        throw new NotAvailableException();
    }

    public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName,
        bool appendWildcardsToCustomProperties, bool allGroups, bool appendWildcardsToBrandName)
    {
        throw new NotAvailableException();
    }

    public void Search(MasterStandardSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(MasterStandardSearchDS searchDs, bool appendWildcardsToName)
    {
        throw new NotAvailableException();
    }

    public void Search(StandardSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(StandardSearchDS searchDs, bool appendWildcardsToName)
    {
        throw new NotAvailableException();
    }

    public void Search(DependentStandardSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(DependentStandardSearchDS searchDs, bool appendWildcardsToName)
    {
        throw new NotAvailableException();
    }

    public void Search(UserGroupSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(SubstrateSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(SubstrateSearchDS searchDs, bool appendWildcardsToName)
    {
        throw new NotAvailableException();
    }

    public void Search(ColibriUserSearchDS searchDs)
    {
        throw new NotAvailableException();
    }

    public void Search(ColibriUserSearchDS searchDs, bool appendWildcardsToName)
    {
        throw new NotAvailableException();
    }

    /// <summary>
    /// Blob strings are set during Initialize by HandleBlobs; this reports success without touching
    /// the row.
    /// </summary>
    public bool LoadSharedBlobIfNeeded(DataRow row)
    {
        return true;
    }

    /// <summary>
    /// No-op: edits reach storage only through the repository save in UpdateColorQualityOnDatabase.
    /// </summary>
    public void SaveSharedBlobIfNeeded(DataRow row)
    {
    }

    public DatabaseVersion GetDatabaseVersion()
    {
        throw new NotAvailableException();
    }

    public ResultDS GetResultDSByPhysicalSample(Guid physicalSampleOid)
    {
        throw new NotAvailableException();
    }

    public FolderBO GetChildFolderBO(FolderType folderType, Guid parentFolderOid, bool withUserGroupCheck)
    {
        throw new NotAvailableException();
    }

    public ImageDS GetSelratiaImage(Guid imageOid)
    {
        throw new NotAvailableException();
    }

    public ImageDS GetSelratiaImage(string hashkey)
    {
        throw new NotAvailableException();
    }

    public DesignDS GetDesign(Guid designOid)
    {
        throw new NotAvailableException();
    }

    public DesignDS GetDesignByJobOID(Guid jobOid)
    {
        throw new NotAvailableException();
    }

    public ReportSettingsBO GetReportSettingsByFolderOID(Guid folderOid)
    {
        throw new NotAvailableException();
    }

    /// <summary>
    /// Both properties throw on access instead of returning a value.
    /// </summary>
    public string DataSource => throw new NotAvailableException();
    public string InitialCatalog => throw new NotAvailableException();

    public void InPlaceBlobberLoadBlobs(DataRow dataRow)
    {
    }

    public void InPlaceBlobberPreLoadBlobs(DataRow dataRow)
    {
    }

    /// <summary>
    /// Pairs a blob's type with its string; as a record struct it compares by value.
    /// </summary>
    private record struct SharedBlobEntry(BlobType Type, string Data);
}
