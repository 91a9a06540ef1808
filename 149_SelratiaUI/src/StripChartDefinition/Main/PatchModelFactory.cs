/*
 * Builds and maintains the patch models of a strip chart, each wrapping a job measurement placed
 * at a column and row. InitializeAsync loads the color-quality-target custom property types once
 * and caches them. Every empty measurement created afterwards is filled with those properties.
 * InitializeAsync should therefore run before any creation call, or the cache is still null when
 * it is passed on. ClearPatch and UpdateAbstractJobMeasurementData replace a measurement's data in
 * place. Both then drop its evaluations and recompute its color preview for the given job
 * condition.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Ui.StripChartDefinition.Main.Models;
using Selratia.Domain.Constants;
using Selratia.Domain.Tracking;

namespace Selratia.Ui.StripChartDefinition.Main;

/// <summary>
/// Factory for <see cref="PatchModel"/>
/// </summary>
public class PatchModelFactory : IDisposable
{
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
    private readonly IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory;
    private readonly IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly ICustomPropertyBizService customPropertyBizService;
    /// <summary>
    /// Holds the property types cached by InitializeAsync. It is null until that call completes,
    /// and is passed unchanged to the property type service when missing custom properties are
    /// added.
    /// </summary>
    private IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>? jobMeasurementPropertyTypes;

    /// <summary>
    /// The factory owns this token source. Its token is used only for the property-type load, and
    /// Dispose releases the source.
    /// </summary>
    private readonly SelratiaCancellationTokenSource selratiaCancellationTokenSource = new();
    private CancellationToken CancellationToken => selratiaCancellationTokenSource.CancellationTokenSource.Token;

    /// <summary>
    /// Constructor
    /// </summary>
    public PatchModelFactory(IJobMeasurementFactory jobMeasurementFactory
                           , IJobMeasurementDataFactory jobMeasurementDataFactory
                           , IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory
                           , IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory
                           , IPropertyTypeService propertyTypeService
                           , ICustomPropertyBizService customPropertyBizService)
    {
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        this.jobMeasurementMetaDataFactory = jobMeasurementMetaDataFactory;
        this.jobMeasurementMetaDataCmykPrintFactory = jobMeasurementMetaDataCmykPrintFactory;
        this.propertyTypeService = propertyTypeService;
        this.customPropertyBizService = customPropertyBizService;
    }

    /// <summary>
    /// Initializes the factory.
    /// </summary>
    public async Task InitializeAsync()
    {
        // Only ColorQualityTarget property types are requested. ConfigureAwait(false) lets the
        // continuation that stores the result run off the caller's synchronization context.
        jobMeasurementPropertyTypes = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityTarget, CancellationToken)
                                                               .ConfigureAwait(false);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        selratiaCancellationTokenSource.Dispose();
    }

    /// <summary>
    /// Creates an empty <see cref="PatchModel"/>
    /// </summary>
    public PatchModel CreateEmptyPatchModel()
    {
        // The model starts without a measurement. Callers attach one through SetJobMeasurement, as
        // CreatePatchModelWithEmptyMeasurement does.
        return new PatchModel(customPropertyBizService);
    }

    /// <summary>
    /// Creates a <see cref="PatchModel"/> with an empty <see cref="JobMeasurement"/>.
    /// </summary>
    public PatchModel CreatePatchModelWithEmptyMeasurement(int id, int columnIndex, int rowIndex, JobCondition jobCondition)
    {
        // The measurement is built and given its custom properties before it is attached to the
        // new model.
        JobMeasurement jobMeasurement = CreateEmptyJobMeasurement(id, columnIndex, rowIndex, jobCondition);
        PatchModel patchModel = CreateEmptyPatchModel();
        patchModel.SetJobMeasurement(jobMeasurement);
        return patchModel;
    }

    /// <summary>
    /// Creates an empty <see cref="JobMeasurement"/>.
    /// </summary>
    public JobMeasurement CreateEmptyJobMeasurement(int id, int columnIndex, int rowIndex, JobCondition jobCondition)
    {
        // The empty data depends on the job condition. The metadata records the patch position,
        // with the column as X and the row as Y. For example, column 3, row 1 gives XCoord 3 and
        // YCoord 1.
        JobMeasurementDataEmpty jobMeasurementData = jobMeasurementDataFactory.CreateEmpty(jobCondition);
        JobMeasurementMetaDataCmykPrint jobMeasurementMetaData = jobMeasurementMetaDataCmykPrintFactory.CreateEmpty();
        jobMeasurementMetaData.XCoord = columnIndex;
        jobMeasurementMetaData.YCoord = rowIndex;

        // The measurement is classified as a patch and uses a sheet as the Kubelka-Munk boundary
        // condition. It starts with an empty custom property dictionary, which the next step
        // fills.
        JobMeasurement jobMeasurement = jobMeasurementFactory.Create(jobMeasurementData, jobMeasurementMetaData, null, null,
                                                   measurementClassification: MeasurementClassification.Patch, null,
                                                   id: id, null, null, null, null, kubelkaMunkBoundaryCondition: SeSampleKind.Sheet, null,
                                                   new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(), null);
        // Adds every cached property type that the new measurement lacks. This relies on
        // InitializeAsync having already filled the cache.
        AddMissingCustomProperties(jobMeasurement);
        return jobMeasurement;
    }

    /// <summary>
    /// Adds any missing custom properties to the measurement.
    /// </summary>
    public void AddMissingCustomProperties(JobMeasurement jobMeasurement)
    {
        propertyTypeService.AddMissingCustomProperties(jobMeasurement, jobMeasurementPropertyTypes);
    }

    /// <summary>
    /// Resets all measured data for the patch.
    /// </summary>
    /// <param name="jobCondition">Used for data retrieval logic.</param>
    /// <returns>True if the patch could have been cleared.</returns>
    public bool ClearPatch(PatchModel? patchModel, JobCondition jobCondition)
    {
        // With no model there is nothing to clear, so false is returned and no state changes.
        if (patchModel == null)
        {
            return false;
        }

        // The existing measurement instance is kept and reused. Only its data and metadata are
        // swapped for fresh empty ones.
        JobMeasurement jobMeasurement = patchModel.GetJobMeasurement();
        JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint = patchModel.GetJobMeasurementMetaDataCmykPrint();
        JobMeasurementDataEmpty jobMeasurementDataEmpty = jobMeasurementDataFactory.CreateEmpty(jobCondition);
        // The empty data for the condition is wrapped into a JobMeasurementData, the type the
        // measurement accepts.
        JobMeasurementData jobMeasurementData = jobMeasurementDataFactory.Create(jobMeasurementDataEmpty);
        JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataEmpty = jobMeasurementMetaDataCmykPrintFactory.CreateEmpty();
        // Only the patch position carries over from the old metadata, so the cleared patch stays
        // in the same cell.
        jobMeasurementMetaDataEmpty.XCoord = jobMeasurementMetaDataCmykPrint.XCoord;
        jobMeasurementMetaDataEmpty.YCoord = jobMeasurementMetaDataCmykPrint.YCoord;

        JobMeasurementMetaData jobMeasurementMetaData = jobMeasurementMetaDataFactory.Create(jobMeasurementMetaDataEmpty);

        // The model is reset first. Only then does the measurement receive the new data and
        // metadata, and the model refreshes its related elements from it.
        patchModel.Reset();

        jobMeasurement.SetJobMeasurementData(jobMeasurementData);
        jobMeasurement.SetJobMeasurementMetaData(jobMeasurementMetaData);
        patchModel.UpdateJobMeasurementRelatedElements();

        //Clear Evaluations
        jobMeasurement.DeleteEvaluations();
        // The preview is recomputed after the evaluations are deleted, so it reflects the cleared
        // data for this condition.
        jobMeasurement.CalculateColorPreviewForCondition(jobCondition);
        return true;
    }

    /// <summary>
    /// Updates <see cref="AbstractJobMeasurementData"/> on the given jobMeasurementToUpdate. Deletes evaluations and calculate color preview
    /// </summary>
    public void UpdateAbstractJobMeasurementData(JobMeasurement jobMeasurementToUpdate, AbstractJobMeasurementData newAbstractJobMeasurementData, JobCondition jobCondition)
    {
        // The new data goes through the data factory before it is set. The same two steps that end
        // ClearPatch follow: evaluations are removed and the preview is recalculated.
        jobMeasurementToUpdate.SetJobMeasurementData(jobMeasurementDataFactory.Create(newAbstractJobMeasurementData));
        jobMeasurementToUpdate.DeleteEvaluations();
        jobMeasurementToUpdate.CalculateColorPreviewForCondition(jobCondition);
    }
}
