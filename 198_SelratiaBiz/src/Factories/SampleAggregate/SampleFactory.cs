/*
 * Builds Sample entities in several ways: from a job measurement, as a copy or clone of another
 * sample, or from a full list of values. Every path starts from the base Create. Fields common to
 * sample types go through IAbstractSampleFactory, and sample-specific fields go through the static
 * Set. Solid recipes and breakdowns are never reused from a source sample. They are rebuilt by
 * ISolidRecipeFactory and IBreakdownFactory, so the new sample owns its own child entities.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;

namespace Selratia.Biz.Factories.SampleAggregate;

public class SampleFactory : EntityFactoryBase<Sample>, ISampleFactory
{
    private readonly INewMeasurementFactory measurementFactory;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly IAbstractSampleFactory abstractSampleFactory;
    private readonly IBreakdownFactory breakdownFactory;

    public SampleFactory(
        INewMeasurementFactory measurementFactory,
        ISolidRecipeFactory solidRecipeFactory,
        IAbstractSampleFactory abstractSampleFactory,
        IBreakdownFactory breakdownFactory
        )
    {
        this.measurementFactory = measurementFactory;
        this.solidRecipeFactory = solidRecipeFactory;
        this.abstractSampleFactory = abstractSampleFactory;
        this.breakdownFactory = breakdownFactory;
    }

    /// <summary>
    /// Only thickness, concentration, colorimetry type and solid recipes come from the job
    /// measurement here. Substrate, breakdowns and the other sample-specific values are left null.
    /// </summary>
    public Sample Create(JobMeasurement targetJobMeasurement, AmountTypeEnum amountTypeEnum)
    {
        Sample sample = Create();

        abstractSampleFactory.Copy(sample, targetJobMeasurement, amountTypeEnum);

        // A job measurement without a recipe yields an empty tracking collection, so the recipe
        // factory always receives a list, possibly empty, instead of null.
        IList<JobRecipeIngredient> jobRecipeIngredients = targetJobMeasurement.MeasurementRecipe?.Ingredients ?? new ManualTrackingCollection<JobRecipeIngredient>();
        List<SolidRecipe> solidRecipes = solidRecipeFactory.Create(jobRecipeIngredients, AmountType.FromEnum(amountTypeEnum));
        // The colorimetry type is derived from the measurement's KubelkaMunkBoundaryCondition and
        // converted to its Code through ColorimetrySampleType.FromSeSampleKind.
        Set(sample, null, ColorimetrySampleType.FromSeSampleKind(targetJobMeasurement.KubelkaMunkBoundaryCondition).Code, solidRecipes, null, targetJobMeasurement.Thickness, null, null, null, null, null, null, null,
            targetJobMeasurement.Concentration, null, null, null, null);

        return sample;
    }

    /// <summary>
    /// Differs from Copy only in calling the parameterless base Create, so the source's Oid is not
    /// passed on.
    /// </summary>
    public Sample Clone(Sample originalSample)
    {
        Sample newSample = Create();
        return CopyInternal(originalSample, newSample);
    }

    /// <summary>
    /// Passes the source's Oid to the base Create; all other fields are copied the same way as in
    /// Clone.
    /// </summary>
    public Sample Copy(Sample originalSample)
    {
        Sample newSample = Create(originalSample.Oid);
        return CopyInternal(originalSample, newSample);
    }

    /// <summary>
    /// Shared by Copy and Clone. Common fields are copied first, then the sample-specific ones.
    /// </summary>
    private Sample CopyInternal(Sample originalSample, Sample newSample)
    {
        abstractSampleFactory.Copy(newSample, originalSample);

        // A null recipe or breakdown list stays null, and Set then skips adding it. A non-null
        // list is rebuilt as new entities by the respective factory.
        List<SolidRecipe> newSolidRecipes = originalSample.SolidRecipes == null ? null : solidRecipeFactory.Create(originalSample.SolidRecipes);
        List<Breakdown> breakdowns = originalSample.Breakdowns == null ? null : breakdownFactory.CopyBreakdown(originalSample.Breakdowns);
        Set(newSample, originalSample.Substrate, originalSample.ColorimetrySampleType, newSolidRecipes, breakdowns, originalSample.Thickness, originalSample.Viscosity, originalSample.Topcoat, originalSample.Titer, originalSample.Contact,
            originalSample.SelectedCalibration, originalSample.BatchAmount, originalSample.Metallic, originalSample.Concentration, originalSample.RenderCorrection, originalSample.FormulationType, originalSample.ManuallyChanged, originalSample.SamplingAmount);

        // These two values have no parameter in Set, so they are copied separately. Any future
        // field missing from Set needs the same treatment here.
        newSample.TransientInkFilmThickness = originalSample.TransientInkFilmThickness;
        newSample.TransientInkFilmThicknessMinimum = originalSample.TransientInkFilmThicknessMinimum;
        return newSample;
    }

    /// <summary>
    /// Field-wise creation. The arguments are split between abstractSampleFactory.Set, which takes
    /// the common values such as type, identity, dates, status, measurements, contrast, blob and
    /// custom properties, and the static Set, which takes the rest.
    /// </summary>
    public Sample Create(SAMPLE_TYPE sampleType, string myId, string name, string memo, DateTime creationDate, DateTime modificationDate, SampleLifeCycleStatus status, IList<Measurement> measurements, Substrate substrate,
        COLORIMETRY_SAMPLE_TYPE? colorimetrySampleType, IList<SolidRecipe> solidRecipes, IList<Breakdown> breakdowns,
        double? thickness, double? viscosity, double? topcoat, double? titer, int? contact, bool? selectedCalibration, double? batchAmount, bool? metallic, double? concentration, double? renderCorrection,
        FORMULATION_TYPE? formulationType, bool? manuallyChanged, double? samplingAmount, double? contrast, BlobSample blobSample, Dictionary<string, DomainCustomProperty> customProperties)
    {
        Sample newSample = Create();

        Sample sample = CreateInternal(newSample, sampleType, myId, name, memo, creationDate, modificationDate, status, measurements, substrate, colorimetrySampleType, solidRecipes,
            breakdowns, thickness, viscosity, topcoat, titer, contact, selectedCalibration, batchAmount, metallic, concentration, renderCorrection, formulationType, manuallyChanged, samplingAmount,
            contrast, blobSample, customProperties);

        return sample;
    }

    private Sample CreateInternal(Sample newSample, SAMPLE_TYPE sampleType, string myId, string name, string memo, DateTime creationDate, DateTime modificationDate, SampleLifeCycleStatus status, IList<Measurement> measurements, Substrate substrate,
        COLORIMETRY_SAMPLE_TYPE? colorimetrySampleType, IList<SolidRecipe> solidRecipes, IList<Breakdown> breakdowns,
        double? thickness, double? viscosity, double? topcoat, double? titer, int? contact, bool? selectedCalibration, double? batchAmount, bool? metallic, double? concentration, double? renderCorrection,
        FORMULATION_TYPE? formulationType, bool? manuallyChanged, double? samplingAmount, double? contrast, BlobSample blobSample, Dictionary<string, DomainCustomProperty> customProperties)
    {
        abstractSampleFactory.Set(newSample, sampleType, myId, name, memo, creationDate, modificationDate, status, measurements, contrast, blobSample, customProperties);
        Set(newSample, substrate, colorimetrySampleType, solidRecipes, breakdowns, thickness, viscosity, topcoat, titer,
            contact, selectedCalibration, batchAmount, metallic, concentration, renderCorrection, formulationType,
            manuallyChanged, samplingAmount);

        return newSample;
    }

    /// <summary>
    /// Exposes the protected blank-entity creation through the interface.
    /// </summary>
    public Sample CreateSample()
    {
        return Create();
    }

    /// <summary>
    /// Sets every sample-specific scalar directly, so null arguments overwrite existing values with
    /// null. The two collections, by contrast, are added only when non-null. Being internal static,
    /// it can be reused from other types in this assembly without an instance.
    /// </summary>
    internal static void Set(Sample newSampleToBeSet, Substrate substrate, COLORIMETRY_SAMPLE_TYPE? colorimetrySampleType, IList<SolidRecipe> solidRecipes, IList<Breakdown> breakdowns,
        double? thickness, double? viscosity, double? topcoat, double? titer, int? contact, bool? selectedCalibration, double? batchAmount, bool? metallic,
        double? concentration, double? renderCorrection, FORMULATION_TYPE? formulationType, bool? manuallyChanged, double? samplingAmount)
    {
        newSampleToBeSet.ColorimetrySampleType = colorimetrySampleType;
        newSampleToBeSet.Thickness = thickness;
        newSampleToBeSet.Viscosity = viscosity;
        newSampleToBeSet.Topcoat = topcoat;
        newSampleToBeSet.Titer = titer;
        newSampleToBeSet.Contact = contact;
        newSampleToBeSet.SelectedCalibration = selectedCalibration;
        newSampleToBeSet.BatchAmount = batchAmount;
        newSampleToBeSet.Metallic = metallic;
        newSampleToBeSet.Concentration = concentration;
        newSampleToBeSet.RenderCorrection = renderCorrection;
        newSampleToBeSet.FormulationType = formulationType;
        newSampleToBeSet.ManuallyChanged = manuallyChanged;
        newSampleToBeSet.SamplingAmount = samplingAmount;

        if(solidRecipes != null)
        {
            newSampleToBeSet.AddSolidRecipes(solidRecipes);
        }

        if(breakdowns != null)
        {
            newSampleToBeSet.AddBreakdowns(breakdowns);
        }

        // Called even when substrate is null, so the sample's substrate is always set to what was
        // passed.
        newSampleToBeSet.SetSubstrate(substrate);
    }
}
