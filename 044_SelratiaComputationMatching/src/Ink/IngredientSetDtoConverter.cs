/*
 * Turns a colorant set, or a list of recipes, into the contract DTOs of an ingredient-set export:
 * ingredients, substrates with their measurement regions, and calibration or known samples. Each
 * export first resolves one spectrum condition, then builds a substrate dictionary keyed by
 * substrate Oid, and only then converts samples, because each sample's measurements are tied to
 * the regions of its substrate in that dictionary. The two colorant-set entry points are split by
 * HasViscosity and differ only in ingredient viscosity series, the set-type flag and the recipe
 * converter passed to the shared sample conversion. Spectral DTOs infer their wavelength range
 * from the number of reflectance values.
 */
using Industry = Selratia.ScientificEngine.WebAPI.Contracts.Industry;
using IngredientType = Selratia.ScientificEngine.WebAPI.Contracts.IngredientType;
using AmountType = Selratia.ScientificEngine.WebAPI.Contracts.AmountType;
using Selratia.Computation.Matching.Calculation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ScientificEngine.WebAPI.Contracts;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Microsoft.Extensions.Logging;

namespace Selratia.Computation.Matching.Ink;

/// <summary>
/// The measurement service supplies the spectra for both samples and substrates, the helper
/// supplies the candidate spectrum conditions, and the logger is only used to warn when a sample
/// has more measurements than its substrate has regions.
/// </summary>
public class IngredientSetDtoConverter(
    SpectrumMeasurementService spectrumMeasurementService,
    ILogger<IngredientSetDtoConverter> logger,
    OpticalDataSpectrumConditionCompatibilityHelper opticalDataSpectrumConditionCompatibilityHelper)
{
    /// <summary>
    /// Tag put on every sample DTO built from a colorant set's calibration samples; KnownSampleTag
    /// below marks samples built from recipes instead.
    /// </summary>
    public const string CalibrationSampleTag = "calibration";
    public const string KnownSampleTag = "known";
    /// <summary>
    /// Passed unchanged into every substrate and sample measurement DTO, so UV handling is switched
    /// off for the whole export.
    /// </summary>
    public const bool ConsiderUvSetting = false;

    /// <summary>
    /// Export path for sets without viscosity: recipes carry each ingredient's solid Concentration.
    /// HasViscosity null or false is accepted here; only true is rejected.
    /// </summary>
    public IngredientSetExportData ConvertToPrintReadyIngredientSetDto(ColorantSet colorantSet)
    {
        if (colorantSet.HasViscosity == true)
        {
            throw new Exception("The colorant set has viscosity. Use ConvertToBasicIngredientSetDto instead.");
        }
        
        var spectrumConditions = opticalDataSpectrumConditionCompatibilityHelper
            .GetDistinctSpectrumConditionsBasedOnSpectrumCompatibilityWarning(colorantSet);
        // Single() throws when the helper returns zero or several conditions, so a set is only
        // exportable when its data resolve to exactly one compatible spectrum condition.
        var spectrumCondition = spectrumConditions.Single();
        var calibrationSamples = GetColorantSetCalibrationSamples(colorantSet).ToList();
        // Must run before the sample conversion below, since ConvertMeasurements looks up each
        // sample's SubstrateOid in this dictionary and throws if it is absent.
        var substrates = GetSubstrates(calibrationSamples, spectrumCondition);
        var ingredients = GetIngredients(colorantSet, false);

        var ingredientSet = new InkIngredientSetDto
        {
            Id = colorantSet.Oid,
            Name = colorantSet.Name,
            Industry = GetIndustry(colorantSet),
            DefaultThickness = GetDefaultThickness(colorantSet),
            IngredientSetType = IngredientSetType.WithoutViscosity,
            Ingredients = ingredients,
        };
        var substratesList = substrates.Values.ToList();
        // Colorant-set exports define no thickness configurations; every sample gets a plain
        // thickness value instead.
        List<ThicknessConfigurationDto> thicknessConfigurations = [];
        // Sample thicknesses are expressed in the set's default thickness unit, the same unit used
        // for DefaultThickness.
        var calibrationSamplesDto = calibrationSamples.Select(s =>
            ConvertToCalibrationSampleDto(s, colorantSet.Oid, spectrumCondition, substrates, ConvertToPrintReadyRecipeDto,
                colorantSet.DefaultThicknessUnitClass)).ToList();

        return new IngredientSetExportData(ingredientSet, substratesList, thicknessConfigurations,
            calibrationSamplesDto);
    }

    /// <summary>
    /// Export path for sets with viscosity; it rejects HasViscosity null as well as false, the
    /// mirror image of the check in the print-ready path.
    /// </summary>
    public IngredientSetExportData ConvertToBasicIngredientSetDto(ColorantSet colorantSet)
    {
        if (colorantSet.HasViscosity != true)
        {
            throw new Exception("The colorant set has no viscosity. Use ConvertToPrintReadyIngredientSetDto instead.");
        }

        var spectrumConditions = opticalDataSpectrumConditionCompatibilityHelper
            .GetDistinctSpectrumConditionsBasedOnSpectrumCompatibilityWarning(colorantSet);
        var spectrumCondition = spectrumConditions.Single();
        // Read once for the whole set; an Undefined type is only rejected when the first sample's
        // recipe is built, so a set with no calibration samples passes.
        var inputType = colorantSet.GetInkCalibrationSampleInputTypeOrDefault().TypeEnum;
        // Checked up front because the same unit is applied to every sample's measured viscosity
        // value.
        var viscosityUnit = colorantSet.DefaultViscosityUnit ?? throw new Exception("Please specify a default viscosity unit.");
        var calibrationSamples = GetColorantSetCalibrationSamples(colorantSet).ToList();
        
        var substrates = GetSubstrates(calibrationSamples, spectrumCondition);
        var ingredients = GetIngredients(colorantSet, true);
        
        var ingredientSet = new InkIngredientSetDto
        {
            Id = colorantSet.Oid,
            Name = colorantSet.Name,
            Industry = GetIndustry(colorantSet),
            DefaultThickness = GetDefaultThickness(colorantSet),
            IngredientSetType = IngredientSetType.WithViscosity,
            Ingredients = ingredients,
        };
        var substratesList = substrates.Values.ToList();
        List<ThicknessConfigurationDto> thicknessConfigurations = [];
        // The lambda captures the input type and viscosity unit so the basic converter fits the
        // single-argument recipe delegate the shared sample conversion expects.
        var calibrationSamplesDto = calibrationSamples.Select(s =>
            ConvertToCalibrationSampleDto(s, colorantSet.Oid, spectrumCondition, substrates,
                s2 => ConvertToBasicRecipeDto(s2, inputType, viscosityUnit), colorantSet.DefaultThicknessUnitClass)).ToList();

        return new IngredientSetExportData(ingredientSet, substratesList, thicknessConfigurations, calibrationSamplesDto);
    }

    /// <summary>
    /// Builds one sample DTO per recipe. With thickness definitions on, a single configuration is
    /// created and all samples refer to it by id instead of carrying their own thickness value.
    /// </summary>
    public KnownSamplesExportData ConvertKnownSamples(IList<Recipe> recipes, Guid ingredientSetId,
        SpectrumCondition spectrumCondition, ThicknessUnit thicknessUnit, bool useThicknessDefinitions, string? thicknessDefinitionName = null)
    {
        // A recipe without a usable sample throws and aborts the whole export rather than being
        // skipped.
        var samples = recipes.Select(ExtractSampleFromRecipe).ToList();
        var substrates = GetSubstrates(samples, spectrumCondition);
        
        ThicknessConfigurationDto? thicknessConfiguration = null;
        if (useThicknessDefinitions)
        {
            if (string.IsNullOrWhiteSpace(thicknessDefinitionName))
            {
                throw new ArgumentException("Thickness definition name is required when useThicknessDefinitions is true.", nameof(thicknessDefinitionName));
            }

            // A fresh Guid on every call, so repeated exports of the same recipes produce
            // different configuration ids.
            thicknessConfiguration = new ThicknessConfigurationDto
            {
                Id = Guid.NewGuid(),
                Name = thicknessDefinitionName
            };
        }

        var calibrationSamplesDto = samples.Select(s =>
            ConvertToKnownSampleDto(s, ingredientSetId, spectrumCondition, substrates, thicknessUnit, thicknessConfiguration?.Id)).ToList();
        var substratesList = substrates.Values.ToList();
        // The configuration list is empty unless thickness definitions were requested.
        var thicknessConfigs = thicknessConfiguration is not null
            ? [thicknessConfiguration]
            : new List<ThicknessConfigurationDto>();

        return new KnownSamplesExportData(calibrationSamplesDto, substratesList, thicknessConfigs);
    }

    /// <summary>
    /// Selection rule: the last non-null PhysicalSample across all results wins. For results with
    /// physical samples P1, none, P3 the result is P3. Without any physical sample, the predicted
    /// sample is used only when there is exactly one result; two results carrying only predictions
    /// throw.
    /// </summary>
    private static Sample ExtractSampleFromRecipe(Recipe recipe)
    {
        if (recipe.Results is null || recipe.Results.Count == 0)
        {
            throw new Exception($"Recipe {recipe.Name} (Oid: {recipe.Oid}) has no results.");
        }

        // PhysicalSample takes priority
        var manuallyChangedSample = recipe.Results
            .Select(r => r.PhysicalSample)
            .LastOrDefault(s => s != null);
        if (manuallyChangedSample is not null)
        {
            return manuallyChangedSample;
        }

        // Fall back to PredictedSample
        if (recipe.Results.Count == 1 && recipe.Results[0].PredictedSample != null)
        {
            return recipe.Results[0].PredictedSample!;
        }

        throw new Exception($"Couldn't extract a sample from recipe {recipe.Name} (Oid: {recipe.Oid}).");
    }

    private CalibrationSampleDto ConvertToKnownSampleDto(Sample sample, Guid ingredientSetId,
        SpectrumCondition spectrumCondition, Dictionary<Guid, SubstrateDto> substrates, ThicknessUnit thicknessUnit, Guid? thicknessDefinitionId)
    {
        // Thickness is stored in millimetres and converted to the chosen unit; it is computed even
        // when a definition id is used, so a null thickness throws in both cases.
        var thicknessInSelectedUnit = sample.Thickness.HasValue 
            ? ThicknessUnit.ThicknessFromMillimeter(sample.Thickness.Value, thicknessUnit.UnitEnum)
            : throw new Exception("Sample thickness is null.");
        // With a definition id the sample points at the shared configuration created in
        // ConvertKnownSamples instead of holding a value.
        IThickness thickness = thicknessDefinitionId.HasValue ? 
            new ThicknessDefinitionDto
            {
                Id = thicknessDefinitionId.Value
            } : 
            new ThicknessValueDto
            {
                Value = thicknessInSelectedUnit
            };
        
        // Known samples always use the print-ready recipe, i.e. solid concentrations, whatever the
        // viscosity setting of their ingredient set.
        return new CalibrationSampleDto
        {
            Id = sample.Oid,
            IngredientSetId = ingredientSetId,
            Recipe = ConvertToPrintReadyRecipeDto(sample),
            Thickness = thickness,
            Measurements = ConvertMeasurements(sample, spectrumCondition, substrates),
            Tags = [KnownSampleTag],
        };
    }

    /// <summary>
    /// The three flexo sub-industries map to flexo/gravure and offset maps to offset; any other
    /// sub-industry, including null, throws.
    /// </summary>
    private static Industry GetIndustry(ColorantSet colorantSet)
    {
        return colorantSet.SubIndustryOid == SUB_INDUSTRY_GUID.FLEXO
            || colorantSet.SubIndustryOid == SUB_INDUSTRY_GUID.UV_FLEXO
            || colorantSet.SubIndustryOid == SUB_INDUSTRY_GUID.WB_FLEXO
            ? Industry.Ink_FlexoGravure
            : colorantSet.SubIndustryOid == SUB_INDUSTRY_GUID.OFFSET
                ? Industry.Ink_Offset
                : throw new ArgumentOutOfRangeException(nameof(colorantSet.SubIndustryOid),
                    colorantSet.SubIndustryOid, null);
    }

    /// <summary>
    /// The set's default thickness is stored in millimetres and converted to the set's default
    /// thickness unit; a missing value throws.
    /// </summary>
    private static double GetDefaultThickness(ColorantSet colorantSet)
    {
        return colorantSet.DefaultThickness.HasValue
            ? ThicknessUnit.ThicknessFromMillimeter(colorantSet.DefaultThickness.Value, colorantSet.DefaultThicknessUnitClass.UnitEnum)
            : throw new Exception("The default thickness of the colorant set is null.");
    }

    /// <summary>
    /// Only approved ingredients are exported, through the same filter that picks the calibration
    /// samples.
    /// </summary>
    private static List<IngredientDto> GetIngredients(ColorantSet colorantSet, bool viscosity)
    {
        return GetColorantSetIngredients(colorantSet).Select(i => ConvertToIngredientDto(i.Ingredient, viscosity)).ToList();
    }

    private static IngredientDto ConvertToIngredientDto(Ingredient ingredient, bool includeViscosity)
    {
        // A missing density defaults to 1; the viscosity series is only attached for the viscosity
        // export path.
        return new IngredientDto
        {
            Id = ingredient.Oid,
            Name = ingredient.Name,
            Type = GetIngredientType(ingredient),
            Density = ingredient.Density ?? 1,
            ViscosityCalibrationSeries = includeViscosity ? GetViscosityCalibrationSeries(ingredient) : null
        };
    }

    /// <summary>
    /// Mixers are refined by color group: orange becomes a lightness adjuster, purple a saturation
    /// adjuster, all others stay plain mixers. Any ingredient type other than ink or mixer throws.
    /// </summary>
    private static IngredientType GetIngredientType(Ingredient ingredient)
    {
        return ingredient.IngredientType switch
        {
            Specify.Domain.Models.ColorantSetAggregate.IngredientType.Ink => IngredientType.Ink,
            Specify.Domain.Models.ColorantSetAggregate.IngredientType.Mixer =>
                ingredient.ColorGroup switch
                {
                    ColorGroup.Orange => IngredientType.LightnessAdjuster,
                    ColorGroup.Purple => IngredientType.SaturationAdjuster,
                    _ => IngredientType.Mixer
                },
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// Calibration points whose viscosity is zero or negative are dropped; if none remain the
    /// ingredient gets null rather than an empty series.
    /// </summary>
    private static ViscosityCalibrationSeriesDto? GetViscosityCalibrationSeries(Ingredient ingredient)
    {
        // Convert appropriate Viscosity entities to ViscosityCalibrationSeriesDto.
        var viscosityCalibrations = ingredient
            .Viscosities
            .Select(ToViscosityCalibrationDto)
            .Where(vc => vc.Viscosity.Value > 0)
            .ToList();
        return viscosityCalibrations.Count > 0 ? new ViscosityCalibrationSeriesDto { ViscosityCalibrations = viscosityCalibrations } : null;
    }

    /// <summary>
    /// Concentrations and unit come from the entity's OrDefault getters, so missing values fall
    /// back to whatever defaults those getters define.
    /// </summary>
    private static ViscosityCalibrationDto ToViscosityCalibrationDto(global::Selratia.Domain.DbEntities.ColorantSetAggregate.Viscosity v)
    {
        return new ViscosityCalibrationDto
        {
            IngredientAmount = v.GetInkConcOrDefault(),
            SolventAmount = v.GetSolvConcOrDefault(),
            Viscosity = new ViscosityDto(v.GetViscosity(), ConvertViscosityUnit(v.GetViscosityUnitOrDefault())),
        };
    }

    /// <summary>
    /// DistinctBy keeps the first substrate per Oid, so ToDictionary does not throw on samples that
    /// share a substrate and each substrate is measured only once.
    /// </summary>
    private Dictionary<Guid, SubstrateDto> GetSubstrates(List<Sample> samples, SpectrumCondition spectrumCondition)
    {
        return samples.Select(s => s.Substrate).DistinctBy(s => s.Oid)
            .ToDictionary(s => s.Oid, s => GetSubstrate(s, spectrumCondition));
    }

    /// <summary>
    /// The invariant region reuses the substrate Oid as its id, which is why sample over-white
    /// measurements can reference it by SubstrateOid.
    /// </summary>
    private SubstrateDto GetSubstrate(Substrate substrate, SpectrumCondition spectrumCondition)
    {
        var substrateMeasurements = ConvertSubstrateMeasurements(substrate, spectrumCondition);
        
        var invariantRegion = new SubstrateRegionDto
        {
            Id = substrate.Oid,
            Role = SubstrateRegionRole.Invariant,
            Type = GetSubstrateTypeOverWhite(substrate),
            Measurements = [substrateMeasurements[SubstrateRegionRole.Invariant]],
        };
        // Region count follows the substrate's measurement count: one gives only the invariant
        // region, two adds a variant region at index 1 with a new Guid on every call, so its id
        // changes between exports.
        IReadOnlyList<SubstrateRegionDto> regions = substrateMeasurements.Count switch
        {
            1 => [invariantRegion],
            2 =>
            [
                invariantRegion,
                new SubstrateRegionDto
                {
                    Id = Guid.NewGuid(),
                    Role = SubstrateRegionRole.Variant,
                    Type = GetSubstrateTypeOverBlack(substrate),
                    Measurements = [substrateMeasurements[SubstrateRegionRole.Variant]],
                },
            ],
            _ => throw new Exception("Invalid number of measurements.")
        };

        var dto = new SubstrateDto
        {
            Id = substrate.Oid,
            Name = substrate.Name,
            Regions = regions
        };

        return dto;
    }

    /// <summary>
    /// One measurement yields only the invariant entry from the over-white remission; two add a
    /// variant entry from the over-black remission. Any other count throws.
    /// </summary>
    public IReadOnlyDictionary<SubstrateRegionRole, SubstrateMeasurementDto> ConvertSubstrateMeasurements(
        Substrate substrate, SpectrumCondition spectrumCondition)
    {
        var measurement = spectrumMeasurementService.GetMeasurement(substrate, spectrumCondition);
        var geometry = ConvertGeometry(spectrumCondition);
        var spectrumConditionDto = spectrumCondition.ToSpectrumConditionDto();
        
        return measurement.NumberOfMeasurements switch
        {
            1 => new Dictionary<SubstrateRegionRole, SubstrateMeasurementDto>
            {
                [SubstrateRegionRole.Invariant] = CreateSubstrateMeasurement(
                    measurement.RemissionOverWhite, geometry, spectrumConditionDto),
            },
            2 => new Dictionary<SubstrateRegionRole, SubstrateMeasurementDto>
            {
                [SubstrateRegionRole.Invariant] = CreateSubstrateMeasurement(
                    measurement.RemissionOverWhite, geometry, spectrumConditionDto),
                [SubstrateRegionRole.Variant] = CreateSubstrateMeasurement(
                    measurement.RemissionOverBlack, geometry, spectrumConditionDto),
            },
            _ => throw new Exception("Invalid number of measurements."),
        };
    }

    /// <summary>
    /// The measurement is copied into a spectral DTO whose wavelength range is inferred from its
    /// length.
    /// </summary>
    private static SubstrateMeasurementDto CreateSubstrateMeasurement(
        double[] reflectance, Geometry geometry, SpectrumConditionDto spectrumCondition)
    {
        return new SubstrateMeasurementDto
        {
            Spectrum = CreateSpectralData(reflectance, geometry),
            SpectrumCondition = spectrumCondition,
            ConsiderUvSetting = ConsiderUvSetting,
        };
    }

    /// <summary>
    /// A null technology is treated like process and four-color; metallic and unknown technologies
    /// throw.
    /// </summary>
    private static InkSubstrateType GetSubstrateTypeOverWhite(Substrate substrate)
    {
        return substrate.Technology switch
        {
            null or SAMPLE_TECHNOLOGY.PROCESS or
                SAMPLE_TECHNOLOGY.FOUR_COLOR => InkSubstrateType.WhiteNonMetallic,
            SAMPLE_TECHNOLOGY.WHITE => InkSubstrateType.White,
            SAMPLE_TECHNOLOGY.SPOT or SAMPLE_TECHNOLOGY.SPOT_HEXACHROME
                => InkSubstrateType.Variable,
            SAMPLE_TECHNOLOGY.Metallic => throw new NotImplementedException(),
            var _ => throw new ArgumentOutOfRangeException()
        };
    }
    
    /// <summary>
    /// Only called for substrates with two measurements, so spot substrates measured over black
    /// cannot be exported while spot substrates with one measurement can.
    /// </summary>
    private static InkSubstrateType GetSubstrateTypeOverBlack(Substrate substrate)
    {
        return substrate.Technology switch
        {
            null or SAMPLE_TECHNOLOGY.PROCESS or
                SAMPLE_TECHNOLOGY.FOUR_COLOR => InkSubstrateType.BlackNonMetallic,
            SAMPLE_TECHNOLOGY.WHITE => InkSubstrateType.Black,
            SAMPLE_TECHNOLOGY.SPOT or SAMPLE_TECHNOLOGY.SPOT_HEXACHROME => throw new Exception("Currently not supported."),
            SAMPLE_TECHNOLOGY.Metallic => throw new NotImplementedException(),
            var _ => throw new ArgumentOutOfRangeException()
        };
    }

    private CalibrationSampleDto ConvertToCalibrationSampleDto(
        Sample sample,
        Guid ingredientSetId,
        SpectrumCondition spectrumCondition,
        Dictionary<Guid, SubstrateDto> substrates,
        Func<Sample, RecipeDto> getRecipe,
        ThicknessUnit thicknessUnit)
    {
        // The thickness is converted from millimetres into the given unit, and a null thickness
        // throws; the recipe comes from the delegate chosen by the caller.
        var dto = new CalibrationSampleDto
        {
            Id = sample.Oid,
            IngredientSetId = ingredientSetId,
            Recipe = getRecipe(sample),
            Thickness = new ThicknessValueDto { Value = sample.Thickness is not null ? ThicknessUnit.ThicknessFromMillimeter(sample.Thickness.Value, thicknessUnit.UnitEnum) : throw new Exception("Sample thickness is null.") },
            Measurements = ConvertMeasurements(sample, spectrumCondition, substrates),
            Tags = [CalibrationSampleTag],
        };
        return dto;
    }

    private static PrintReadyRecipeDto ConvertToPrintReadyRecipeDto(Sample sample)
    {
        // Every solid recipe line must have a concentration, otherwise the whole conversion
        // throws.
        var recipe = new PrintReadyRecipeDto
        {
            IngredientAmounts = sample.SolidRecipes.Select(sr => new PhysicalIngredientAmountDto
                    { IngredientOid = sr.IngredientOid, Amount = sr.Concentration ?? throw new Exception("There has to be a concentration!") })
                .ToList()
        };
        return recipe;
    }

    /// <summary>
    /// Amounts come from formulation concentrations rather than solid ones, and the amount type
    /// tells the receiver how to read them; a sample without a viscosity throws.
    /// </summary>
    private static BasicRecipeDto ConvertToBasicRecipeDto(Sample sample, InkCalibrationSampleInputTypeEnum inputType, VISCOSITY_UNIT viscosityUnit)
    {
        var amountType = inputType switch
        {
            InkCalibrationSampleInputTypeEnum.PercentageSolid => AmountType.PercentageSolid,
            InkCalibrationSampleInputTypeEnum.PercentageFormulation => AmountType.PercentageFormulation,

            InkCalibrationSampleInputTypeEnum.Undefined => throw new Exception("Please specify the calibration sample input type."),
            _ => throw new ArgumentOutOfRangeException(nameof(inputType), inputType, null)
        };
        var recipe = new BasicRecipeDto
        {
            IngredientAmounts = sample.SolidRecipes.Select(sr => new PhysicalIngredientAmountDto
                    { IngredientOid = sr.IngredientOid, Amount = sr.FormulationConcentration ?? throw new Exception("There has to be a formulation concentration!") })
                .ToList(),
            Viscosity = new ViscosityDto(sample.Viscosity ?? throw new Exception("There has to be a viscosity!"), ConvertViscosityUnit(viscosityUnit)),
            AmountType = amountType,
        };
        return recipe;
    }

    /// <summary>
    /// The usable count is the smaller of the sample's measurement count and its substrate's region
    /// count. Example: a sample with two measurements on a one-region substrate logs a warning and
    /// keeps only over-white; a one-measurement sample on a two-region substrate also yields only
    /// over-white.
    /// </summary>
    private List<CalibrationSampleMeasurementDto> ConvertMeasurements(Sample sample, SpectrumCondition spectrumCondition,
        Dictionary<Guid, SubstrateDto> substrates)
    {
        var measurement = spectrumMeasurementService.GetMeasurement(sample, spectrumCondition);
        var geometry = ConvertGeometry(spectrumCondition);
        var spectrumConditionDto = spectrumCondition.ToSpectrumConditionDto();
        var substrateId = sample.SubstrateOid ?? throw new Exception("Substrate id is null.");
        // Throws KeyNotFoundException if the sample's substrate was not among those gathered by
        // GetSubstrates.
        var substrateRegions = substrates[substrateId].Regions;
        var supportedSubstrateMeasurements = measurement.NumberOfMeasurements;
        var substrateMeasurementRegions = substrateRegions.Count;
        var considerableMeasurements = Math.Min(supportedSubstrateMeasurements, substrateMeasurementRegions);
        if (supportedSubstrateMeasurements > substrateMeasurementRegions)
        {
            logger.LogWarning(
                "Sample '{SampleName}' (Oid: {SampleOid}) has {SampleMeasurements} measurement(s), but substrate only supports {SubstrateSupportedMeasurements}. Over-black measurement will be ignored.",
                sample.Name, sample.Oid, supportedSubstrateMeasurements, substrateMeasurementRegions);
        }

        switch (considerableMeasurements)
        {
            case 1:
                // The over-white measurement targets the substrate id, which equals the invariant
                // region's id set in GetSubstrate.
                return [ CreateMeasurement(substrateId, measurement.RemissionOverWhite, geometry, spectrumConditionDto), ];
            case 2:
            {
                // Index 1 is the variant region because GetSubstrate always lists the invariant
                // region first.
                var overBlackRegion = substrateRegions[1];
                return
                [
                    CreateMeasurement(substrateId, measurement.RemissionOverWhite, geometry, spectrumConditionDto),
                    CreateMeasurement(overBlackRegion.Id, measurement.RemissionOverBlack, geometry,
                        spectrumConditionDto),
                ];
            }
            default:
                // Reached when either count is zero or both exceed two.
                throw new Exception($"Invalid number of measurements to use: {considerableMeasurements}");
        }
    }

    private static CalibrationSampleMeasurementDto CreateMeasurement(
        Guid substrateRegionId,
        double[] reflectance,
        Geometry geometry,
        SpectrumConditionDto spectrumCondition)
    {
        return new CalibrationSampleMeasurementDto
        {
            SubstrateRegionId = substrateRegionId,
            Spectrum = CreateSpectralData(reflectance, geometry),
            SpectrumCondition = spectrumCondition,
            ConsiderUvSetting = ConsiderUvSetting,
        };
    }

    /// <summary>
    /// The reflectance values are copied into a new collection for the DTO, alongside the inferred
    /// start wavelength and step.
    /// </summary>
    private static SpectralDataDto CreateSpectralData(double[] reflectance, Geometry geometry)
    {
        var (startWavelength, wavelengthStep) = GetSpectrumFormatFromValuesCount(reflectance.Length);
        return new SpectralDataDto([..reflectance], startWavelength, wavelengthStep, geometry);
    }

    /// <summary>
    /// Maps value count to start and step; the last wavelength is start plus (count − 1) times
    /// step. Example: 16 values give 400 + 15×20 = 700, 36 give 380 + 35×10 = 730 and 43 give 360 +
    /// 42×10 = 780. Other counts throw.
    /// </summary>
    private static (int startWavelength, int wavelengthStep) GetSpectrumFormatFromValuesCount(int valuesCount)
    {
        return valuesCount switch
        {
            16 => (400, 20),
            31 => (400, 10),
            36 => (380, 10),
            43 => (360, 10),
            _ => throw new ArgumentException($"Unsupported spectrum format with {valuesCount} values. Expected 16, 31, 36 or 43.")
        };
    }

    /// <summary>
    /// Approved must be exactly true; null or false excludes the ingredient and its calibration
    /// samples.
    /// </summary>
    private static IEnumerable<ColorantSet_Ingredient> GetColorantSetIngredients(ColorantSet colorantSet)
    {
        return colorantSet.ColorantSetIngredient.Where(i => i.Ingredient.Approved == true);
    }

    private static IEnumerable<Sample> GetColorantSetCalibrationSamples(ColorantSet colorantSet)
    {
        // A null SelectedCalibration flag throws; only calibrations flagged true contribute their
        // sample.
        return GetColorantSetIngredients(colorantSet)
            .SelectMany(i => i.Ingredient.IngredientCalibrations)
            .Where(ic => ic.Sample.SelectedCalibration ?? throw new Exception("Should not be null!"))
            .Select(ic => ic.Sample);
    }

    /// <summary>
    /// Public so other code can obtain the same geometry used inside these DTOs.
    /// </summary>
    public static Geometry ConvertGeometry(SpectrumCondition spectrumCondition)
    {
        return spectrumCondition.ToContractsGeometry();
    }

    /// <summary>
    /// Maps each domain viscosity unit to its contract counterpart one to one; any unmapped value
    /// throws.
    /// </summary>
    private static ViscosityUnitEnum ConvertViscosityUnit(VISCOSITY_UNIT unit) => unit switch
    {
        VISCOSITY_UNIT.SK1 => ViscosityUnitEnum.Sk1,
        VISCOSITY_UNIT.SK2 => ViscosityUnitEnum.Sk2,
        VISCOSITY_UNIT.SK3 => ViscosityUnitEnum.Sk3,
        VISCOSITY_UNIT.SK4 => ViscosityUnitEnum.Sk4,
        VISCOSITY_UNIT.SK5 => ViscosityUnitEnum.Sk5,
        VISCOSITY_UNIT.SK6 => ViscosityUnitEnum.Sk6,
        VISCOSITY_UNIT.FordDIN4 => ViscosityUnitEnum.FordDIN4,
        VISCOSITY_UNIT.FordDIN5 => ViscosityUnitEnum.FordDIN5,
        VISCOSITY_UNIT.FordDIN6 => ViscosityUnitEnum.FordDIN6,
        VISCOSITY_UNIT.FordDIN8 => ViscosityUnitEnum.FordDIN8,
        VISCOSITY_UNIT.KREBS_DIN53211 => ViscosityUnitEnum.KrebsDin53211,
        VISCOSITY_UNIT.DIN1342 => ViscosityUnitEnum.Din1342,
        VISCOSITY_UNIT.mPas => ViscosityUnitEnum.mPas,
        VISCOSITY_UNIT.Pas => ViscosityUnitEnum.Pascal,
        _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, null)
    };
}
