/*
 * Converts stored samples, measurements, formulation parameters and custom properties into
 * production-assessment model objects, and turns assessment facts conditions back into sample
 * filters. Instrument, geometry, filter, aperture and bandpass data all pass through the private
 * CreateAssessmentFactsCondition overload, which applies the geometry and filter mappers.
 * Measurement conversion uses it for each measurement's spectrum condition, and the target and
 * physical builders convert only the first measurement of a sample. The injected services sit in
 * read-only fields and no other state is kept, so the public methods can be called in any order.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Domain.Values;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class CommonAssessmentJobService
{
    private readonly IBatchCorrectionModeService batchCorrectionModeService;
    private readonly IFilterMapper filterMapper;
    private readonly IGeometryMapper geometryMapper;
    private readonly IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory;
    private readonly IClassicMapper classicMapper;
    private readonly IProductionAssessmentFactory productionAssessmentFactory;

    public CommonAssessmentJobService(
        IBatchCorrectionModeService batchCorrectionModeService,
        IFilterMapper filterMapper,
        IGeometryMapper geometryMapper,
        IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory,
        IClassicMapper classicMapper,
        IProductionAssessmentFactory productionAssessmentFactory)
    {
        this.batchCorrectionModeService = batchCorrectionModeService;
        this.filterMapper = filterMapper;
        this.geometryMapper = geometryMapper;
        this.assessmentCustomPropertyFactory = assessmentCustomPropertyFactory;
        this.classicMapper = classicMapper;
        this.productionAssessmentFactory = productionAssessmentFactory;
    }

    public List<IAssessmentCustomProperty> CreateCustomProperties(IEnumerable<ColorQualityDomainCustomProperty> properties)
    {
        // Sorting runs before filtering, and a property with a null Type sorts by a null
        // SortOrder, which OrderBy places ahead of every real value. Properties whose
        // PropertyTypeId is null are dropped. A null PropertyValue reaches the factory as an empty
        // string.
        return properties
            .OrderBy(static i => i.Type?.SortOrder)
            .Where(static i => i.PropertyTypeId != null)
            .Select(j =>
                assessmentCustomPropertyFactory.Create(new CustomPropertyReadWriteModel(j.Type, j.PropertyValue ?? "")))
            .ToList();
    }


    /// <summary>
    /// Uses the same ordering, the same null-type filter and the same empty-string default as the
    /// overload above, applied to job measurement properties.
    /// </summary>
    public List<IAssessmentCustomProperty> CreateCustomProperties(
        IEnumerable<ColorQualityJobMeasurementDomainCustomProperty> properties)
    {
        return properties
            .OrderBy(static i => i.Type?.SortOrder)
            .Where(static i => i.PropertyTypeId != null)
            .Select(j =>
                assessmentCustomPropertyFactory.Create(new CustomPropertyReadWriteModel(j.Type, j.PropertyValue ?? "")))
            .ToList();
    }


    /// <summary>
    /// Uses the same ordering, the same null-type filter and the same empty-string default as the
    /// overloads above, applied to plain domain custom properties.
    /// </summary>
    public List<IAssessmentCustomProperty> CreateCustomProperties(IEnumerable<DomainCustomProperty> properties)
    {
        return properties
            .OrderBy(static i => i.Type?.SortOrder)
            .Where(static i => i.PropertyTypeId != null)
            .Select(j =>
                assessmentCustomPropertyFactory.Create(new CustomPropertyReadWriteModel(j.Type, j.PropertyValue ?? "")))
            .ToList();
    }

    public IAssessmentCorrectionOptions CreateAssessmentCorrectionOptions(FormulationParameters formulationParameters,
        CalculationParameters calculationParameters, double? requestedMaximumCapacity, IReadOnlyList<string>? fixedIngredients = null)
    {
        // If the stored batch correction mode does not map to a type-safe value, NoBatchCorrection
        // is used. The batch addition type gets no such fallback and goes to the mapper exactly as
        // FromEnumOrDefault returns it.
        var batchCorrectionModeTypeSafe =
            BatchCorrectionModeTypeSafe.FromEnumOrDefault(formulationParameters
                .GetBatchCorrectionModeOrDefault()) ?? BatchCorrectionModeTypeSafe.NoBatchCorrection;

        var batchAdditionTypeSafe =
            BatchAdditionTypeSafe.FromEnumOrDefault(formulationParameters.GetBatchAdditionType());

        var photoMatchingBatchCorrectionType =
            batchCorrectionModeService.MapBatchCorrectionType(batchAdditionTypeSafe, batchCorrectionModeTypeSafe);

        var formulationType =
            batchCorrectionModeService.MapFormulationType(formulationParameters.GetFormulationTypeSafeOrDefault());

        var amount = formulationParameters.GetAmount();
        // The batch addition limit is a percentage, so it is scaled to a fraction here. For
        // example, an amount of 200 with a limit of 5 gives 0.05, and the colour optimisation
        // range becomes 200 * 0.05 = 10.
        var percentBAmount = formulationParameters.GetBatchAdditionLimitOrDefault() * 0.01;
        var colorOptimizationRange = amount * percentBAmount;

        double percentBAwareDeltaE = formulationParameters.GetBatchAdditionDeltaE();
        return new AssessmentCorrectionOptions(
            photoMatchingBatchCorrectionType,
            formulationType,
            amount,
            colorOptimizationRange,
            percentBAwareDeltaE,
            requestedMaximumCapacity,
            new ContrastLowerLimit(calculationParameters.ContrastLowerLimit),
            new ContrastUpperLimit(calculationParameters.ContrastUpperLimit),
            fixedIngredients
        );
    }

    public SpectrumEvaluationTypeEnum GetSpectrumEvaluationTypeEnum(SpecularGeometryType specularGeometryType,
        SpecularType evaluationSpecularType)
    {
        // The combined D8SciSce geometry is resolved by the evaluation specular type: SPIN selects
        // D8Sci and any other value selects D8Sce.
        if (specularGeometryType == SpecularGeometryType.D8SciSce)
        {
            return evaluationSpecularType == SpecularType.SPIN ? SpectrumEvaluationTypeEnum.D8Sci :
                SpectrumEvaluationTypeEnum.D8Sce;
        }

        if (specularGeometryType == SpecularGeometryType.D8Sci)
        {
            return SpectrumEvaluationTypeEnum.D8Sci;
        }
        else if (specularGeometryType == SpecularGeometryType.D8Sce)
        {
            return SpectrumEvaluationTypeEnum.D8Sce;
        }

        // Every geometry other than D8SciSce, D8Sci and D8Sce ends here and gets the Default
        // evaluation type.
        return SpectrumEvaluationTypeEnum.Default;
    }

    public AssessmentFactsCondition CreateAssessmentFactsCondition(IFactsFilterCondition factsFilterCondition)
    {
        // Unpacks the filter condition into the fields the private builder expects, taking filter
        // and cutoff from the nested Filter object and converting the bandpass state into the
        // production-assessment form.
        return CreateAssessmentFactsCondition(factsFilterCondition.Instrument, factsFilterCondition.Geometry,
            factsFilterCondition.InstrumentSerialnumber,
            factsFilterCondition.Filter.Filter,
            factsFilterCondition.Filter.FilterCutoff, factsFilterCondition.Aperture,
            factsFilterCondition.BandpassCorrectedState.ConvertToProductionAssessment());
    }

    public AssessmentFactsCondition CreateAssessmentFactsCondition(IReadonlyCommonSpectrumCondition spectrumCondition)
    {
        // Filter type and cutoff come from TryGet getters, so they may be null, and the filter
        // mapper receives them as they are.
        return CreateAssessmentFactsCondition(spectrumCondition.GetInstrumentType(),
            spectrumCondition.GetSpecularGeometryType(), spectrumCondition.GetInstrumentSerialNumber(),
            spectrumCondition.TryGetFilterType(), spectrumCondition.TryGetFilterCutoffType(),
            spectrumCondition.GetAperture(), spectrumCondition.GetBandpassCorrectedState().ConvertToProductionAssessment());
    }

    public IAssessmentFactsCondition CreateAssessmentFactsCondition(SampleFactsConditionFilter conditionFilter)
    {
        // Pulls the facts filter condition out of the sample filter and routes it through the
        // IFactsFilterCondition overload.
        var factsCondition = conditionFilter.GetFactsFilterCondition();
        return CreateAssessmentFactsCondition(factsCondition);
    }

    public SampleFactsConditionFilter CreateSampleFactsConditionFilter(IAssessmentFactsCondition condition)
    {
        // Works in the opposite direction to the builders above: the assessment geometry and
        // filter are mapped back to spectrometer codes, and the bandpass state is converted back
        // to the spectrometer form.
        return new SampleFactsConditionFilter()
        {
            SpecularGeometry = geometryMapper.MapGeometryType(condition.GeometryType).GetTypeEnum(),
            FilterType = filterMapper.MapFilterTypeCombined(condition.FilterType).Code,
            Aperture = condition.Aperture,
            InstrumentId = condition.InstrumentType,
            InstrumentSerialnumber = condition.InstrumentSerialNumber,
            BandpassCorrectedState = condition.BandpassCorrectedState.ConvertToSpectrometer()
        };
    }


    /// <summary>
    /// A null target sample yields a null target; only its first measurement is used, and custom
    /// properties start empty.
    /// </summary>
    public AssessmentTarget? CreateAssessmentTarget(Standard? targetSample)
    {
        if (targetSample is null)
        {
            return null;
        }

        // If the standard has no measurements, FirstOrDefault yields null and the target carries a
        // null measurement.
        return new AssessmentTarget(
            new AssessmentTargetProperties(targetSample.Thickness, targetSample.Contrast, targetSample.MyId,
                Array.Empty<IAssessmentCustomProperty>()),
            CreateAssessmentMeasurement(targetSample.Measurements.FirstOrDefault()),
            productionAssessmentFactory.CreateAssessmentColorPreview((IPreviewAbstractSample)targetSample)
        );
    }

    /// <summary>
    /// Each call returns a new status object in its default state.
    /// </summary>
    public AssessmentStatus CreateStatus()
    {
        var assessmentStatus = new AssessmentStatus();
        return assessmentStatus;
    }


    public AssessmentPhysical CreateAssessmentPhysical(Sample physicalSample, AmountType amountType)
    {

        // The physical sample contributes only its thickness to the properties, and its custom
        // properties start empty. The recipe components come from its solid recipes, expressed in
        // the given amount type.
        return new AssessmentPhysical(
            new AssessmentPhysicalProperties(physicalSample.Thickness, Array.Empty<IAssessmentCustomProperty>()),
            CreateAssessmentMeasurement(physicalSample.Measurements.FirstOrDefault()),
            CreateAssessmentRecipeComponents(physicalSample, amountType),
            productionAssessmentFactory.CreateAssessmentColorPreview((IPreviewAbstractSample)physicalSample));
    }


    public AssessmentMeasurement? CreateAssessmentMeasurement(Measurement? measurement)
    {
        if (measurement is null)
        {
            return null;
        }

        // A null measurement returns null above, but a measurement that exists without a spectrum
        // condition throws.
        var spectrumCondition = measurement.GetSpectrumCondition() ?? throw new Exception("no measurement found");
        var condition = CreateAssessmentFactsCondition(spectrumCondition);
        // Whether over-black data is present is decided from the first over-white spectrum alone.
        // A null over-black spectrum, null spectral data or an empty array all compare as not
        // greater than zero and give false. First throws if SpectraOverWhite is empty.
        bool hasOverBlack = measurement.SpectraOverWhite.First().OverblackSpectrum?.SpectralData?.Length > 0;
        double[][] spectraWithoutGloss =
            measurement.SpectraOverWhite.Select(i => i.SpectralData).ToArray();
        IAssessmentSpectralDataBase spectralData;
        if (!hasOverBlack)
        {
            // With only over-white data, gloss is set to NaN.
            spectralData = new AssessmentSpectralDataOverWhite(spectraWithoutGloss, condition,
                double.NaN);
        }
        else
        {
            // The over-black spectral data is read from every over-white entry, not just the first
            // one. Both spectrum sets reuse the same facts condition. Gloss comes from
            // MeasurementExt when it is present and is NaN otherwise.
            var spectraWithGloss = measurement.SpectraOverWhite.Select(i => i.OverblackSpectrum.SpectralData)
                .ToArray();
            spectralData = new AssessmentSpectralDataOverWhiteAndOverBlack(spectraWithoutGloss, condition,
                measurement.MeasurementExt?.Gloss ?? double.NaN, spectraWithGloss, condition, double.NaN);
        }


        return new AssessmentMeasurement(spectralData);
    }

    public AssessmentRecipeComponents CreateAssessmentRecipeComponents(Sample physical, AmountType amountType)
    {
        // The conversion of the recipe components is delegated entirely to the classic mapper,
        // which receives the amount type unchanged.
        return new AssessmentRecipeComponents(classicMapper.MapRecipeComponents(physical.SolidRecipes, amountType));
    }


    private AssessmentFactsCondition CreateAssessmentFactsCondition(InstrumentType? instrumentType,
        SpecularGeometryType? specularGeometryType, string instrumentSerialNumber,
        FilterType? filterType, FilterCutoffType? filterCutoffType, string aperture,
        ProductionAssessmentBandpassCorrectedState bandpassCorrectedState)
    {
        // A missing instrument type produces an empty instrument id. Geometry, filter and cutoff
        // go through the injected mappers, while the serial number, aperture and bandpass state
        // pass through unchanged.
        return new AssessmentFactsCondition(instrumentType?.InstrumentId ?? "",
            geometryMapper.Map(specularGeometryType), instrumentSerialNumber,
            filterMapper.Map(filterType, filterCutoffType), aperture, bandpassCorrectedState);
    }
}
