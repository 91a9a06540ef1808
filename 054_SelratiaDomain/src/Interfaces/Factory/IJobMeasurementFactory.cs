/*
 * Declares how JobMeasurement entities are built from explicit field values, from artificial
 * colour coordinates, from classic measurement, recipe, result, standard or sample objects, or
 * from colour-quality samples with images. Most classic-source methods return a list, so one
 * source may yield several measurements. The methods that take a default condition and
 * allConditions receive the full condition set, so an implementation can choose or attach
 * conditions from it. The interface holds no state.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory;

public interface IJobMeasurementFactory
{
    /// <summary>
    /// In this full-field overload, id and both dates are nullable, so a caller can leave them
    /// unset; evaluations and custom properties are passed in as ready collections.
    /// </summary>
    JobMeasurement Create(AbstractJobMeasurementData jobMeasurementData,
        AbstractJobMeasurementMetaData jobMeasurementMetaData,
        double? thicknessInMm,
        double? concentration,
        MeasurementClassification measurementClassification,
        ColorStandard colorStandard,
        int? id,
        string name,
        DateTime? creationDate,
        DateTime? modificationDate,
        string memo,
        SeSampleKind? kubelkaMunkBoundaryCondition,
        IReadOnlyCollection<JobMeasurementEvaluation> jobMeasurementEvaluations,
        Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty> customProperties,
        string businessId
    );

    /// <summary>
    /// The simplest artificial overload takes its condition as an IEvaluation. All trailing
    /// parameters default to null, so callers usually pass them by name.
    /// </summary>
    JobMeasurement CreateArtificialWithSingleMeasurement(IColorCoordLabCh color,
        SpecularType specularType,
        ColorQualitySpectrumFormat spectrumFormat,
        IEvaluation condition,
        double? thicknessInMm = null,
        DateTime? creationDate = null,
        DateTime? modificationDate = null,
        double? gloss = null,
        Temperature? surfaceTemperature = null,
        Temperature? ambientTemperature = null,
        ColorQualityBandpassCorrectedState? bandpassCorrectedState = null);

    /// <summary>
    /// This overload is the same as the previous one except that a required JobTypeEnum sits before
    /// the optional parameters. A positional call written for the other overload can therefore bind
    /// differently, which is a reason to use named arguments.
    /// </summary>
    JobMeasurement CreateArtificialWithSingleMeasurement(IColorCoordLabCh color,
        SpecularType specularType,
        ColorQualitySpectrumFormat spectrumFormat,
        IEvaluation condition,
        JobTypeEnum jobTypeEnum,
        double? thicknessInMm = null,
        DateTime? creationDate = null,
        DateTime? modificationDate = null,
        double? gloss = null,
        Temperature? surfaceTemperature = null,
        Temperature? ambientTemperature = null,
        ColorQualityBandpassCorrectedState? bandpassCorrectedState = null);

    /// <summary>
    /// Here the geometry, illuminant, observer, instrument and filter are passed explicitly instead
    /// of through a condition object.
    /// </summary>
    JobMeasurement CreateArtificialWithSingleMeasurement(
        IColorCoordLabCh color,
        SpecularType specularType,
        ColorQualitySpectrumFormat spectrumFormat,
        GeometryType geometryType,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        ColorQualityFilterType filterType,
        double? thicknessInMm = null,
        DateTime? creationDate = null,
        DateTime? modificationDate = null,
        double? gloss = null,
        Temperature? surfaceTemperature = null,
        Temperature? ambientTemperature = null,
        ColorQualityBandpassCorrectedState? bandpassCorrectedState = null);

    /// <summary>
    /// Converts one classic measurement, together with the job-level values that a CQMeasurement
    /// does not carry.
    /// </summary>
    JobMeasurement CreateFromClassicMeasurement(CQMeasurement measurement, JobTypeEnum jobTypeEnum,
        double? thicknessInM, double? concentration, MeasurementClassification measurementClassification, string memo,
        SeSampleKind? kubelkaMunkBoundaryCondition,
        Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty> customProperties);

    /// <summary>
    /// A limit template and the default and full condition sets accompany the recipe, so the
    /// produced measurements can be linked to limits and conditions.
    /// </summary>
    List<JobMeasurement> CreateFromClassicRecipeWithLimits(CQRecipe recipe, JobLimitTemplate jobLimitTemplate,
        JobCondition defaultCondition, JobTypeEnum jobTypeEnum, IReadOnlyCollection<JobCondition> allConditions);

    List<JobMeasurement> CreateFromClassicResultWithLimits(CQResult result, JobLimitTemplate jobLimitTemplate,
        JobCondition defaultCondition, JobTypeEnum jobTypeEnum, IReadOnlyCollection<JobCondition> allConditions);

    List<JobMeasurement> CreateFromColorQualitySamplesAndImages(ColorQuality colorQuality, IList<CQSample> samples,
        IList<JobTargetImage> images, bool excludeSubstrate);

    /// <summary>
    /// Creates a new jobMeasurement by copying the attributes, that can change during runtime and adding the additional condition.
    /// </summary>
    JobMeasurement Create(JobMeasurement jobMeasurement, JobCondition condition,
        IReadOnlyCollection<JobCondition> allConditions, MeasurementClassification? newClassification);

    /// <summary>
    /// For the collection overload, the Func&lt;int&gt; supplies ids for the new measurements.
    /// </summary>
    List<JobMeasurement> CreateFromClassicStandardWithLimits(IReadOnlyCollection<CQAbstractSample> standards,
        JobLimitTemplate jobLimitTemplate, JobCondition defaultCondition, JobTypeEnum jobTypeEnum,
        IReadOnlyCollection<JobCondition> allConditions, Func<int> optionalIdGenerator);

    /// <summary>
    /// The single-standard overload also takes an Action&lt;JobCondition&gt;, through which the
    /// implementation can hand new conditions back to the caller.
    /// </summary>
    List<JobMeasurement> CreateFromClassicStandardWithLimits(CQAbstractSample standard,
        JobLimitTemplate jobLimitTemplate, JobCondition defaultCondition, JobTypeEnum jobTypeEnum,
        IReadOnlyCollection<JobCondition> allConditions, Func<int> optionalIdGenerator,
        Action<JobCondition> addCondition);

    List<JobMeasurement> CreateFromClassicSample(CQAbstractSample sample,
        JobCondition condition, JobTypeEnum jobTypeEnum);
    
    /// <summary>
    /// This is the collection form of the single-sample overload above, and it applies one
    /// condition to every sample.
    /// </summary>
    List<JobMeasurement> CreateFromClassicSample(IReadOnlyCollection<CQAbstractSample> sampleList,
        JobCondition condition, JobTypeEnum jobTypeEnum);
}
