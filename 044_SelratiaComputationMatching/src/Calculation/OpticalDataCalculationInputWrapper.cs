/*
 * Turns an optical-data ingredient set into the input DTO for the optical-data calculation, either
 * from one the caller already has or from one the factory builds from a colorant set. The main
 * overload gathers six parts from the same set: config, calibration samples, pigment configs,
 * substrates, light and skipped-ingredient warnings. Ingredients and substrates are referred to by
 * their position in the set's lists, so calibration samples, pigment configs and substrate DTOs
 * must all be built from the same ordered collections to stay consistent.
 */
using Substrate = Selratia.Computation.Matching.Domain.Substrate;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Calculation;

public class OpticalDataCalculationInputWrapper
{
    /// <summary>
    /// Builds the ingredient set that the colorant-set overload hands on to the main overload.
    /// </summary>
    private readonly Selratia.Computation.Matching.Factories.OpticalDataIngredientSetFactory opticalDataIngredientSetFactory;
    /// <summary>
    /// Held as the concrete wrapper type taken from the injected interface; both pigment-config
    /// builders call through it.
    /// </summary>
    private readonly Selratia.Computation.Matching.Calculation.Poco2SePigmentWrapper poco2SePigmentWrapper;

    public OpticalDataCalculationInputWrapper(
        IPoco2SePigmentWrapper poco2SePigmentWrapper,
        Selratia.Computation.Matching.Factories.OpticalDataIngredientSetFactory opticalDataIngredientSetFactory)
    {
        this.opticalDataIngredientSetFactory = opticalDataIngredientSetFactory;
        this.poco2SePigmentWrapper = poco2SePigmentWrapper as Selratia.Computation.Matching.Calculation.Poco2SePigmentWrapper;
    }

    /// <summary>
    /// Delegates to the factory and then to the ingredient-set overload, so both entry points
    /// produce the same DTO shape.
    /// </summary>
    public ColibriOpticalDataCalculationInputDto GetOpticalDataCalculationInputDto(
        ColorantSet colorantSet,
        ScientificEngineModel scientificEngineModel,
        bool volumetric,
        SpectrumCondition spectrumCondition)
    {
        return GetOpticalDataCalculationInputDto(
            this.opticalDataIngredientSetFactory.Create(
                colorantSet,
                scientificEngineModel,
                volumetric,
                spectrumCondition));
    }

    public ColibriOpticalDataCalculationInputDto GetOpticalDataCalculationInputDto(OpticalDataIngredientSet ingredientSet)
    {
        // The light is always requested as not bandpass corrected here, while each calibration
        // sample carries its own bandpass-corrected state.
        return new ColibriOpticalDataCalculationInputDto(
            GetOpticalDataCalculationConfigDto(ingredientSet),
            GetCalibrationSampleDtos(ingredientSet),
            GetPigmentsConfigDtos(ingredientSet),
            GetSubstrateDtos(ingredientSet),
            GetLightDto(ingredientSet, BandpassCorrectedState.NotCorrected),
            GetSkippedIngredients(ingredientSet.SkippedIngredients));
    }

    private List<ColibriSkippedIngredientWarningDto> GetSkippedIngredients(
        IReadOnlyCollection<OpticalDataIngredientSet.IngredientSkippedWarning> ingredientSetSkippedIngredients)
    {
        // An empty warning collection yields an empty list, never null.
        return ingredientSetSkippedIngredients.Select(GetSkippedIngredient).ToList();
    }

    private ColibriSkippedIngredientWarningDto GetSkippedIngredient(OpticalDataIngredientSet.IngredientSkippedWarning ingredientSetSkippedIngredient)
    {
        return new ColibriSkippedIngredientWarningDto(
            ingredientSetSkippedIngredient.IngredientOid,
            ingredientSetSkippedIngredient.Name,
            ingredientSetSkippedIngredient.ColibriWarning);
    }

    private OpticalDataCalculationConfigDto GetOpticalDataCalculationConfigDto(
        OpticalDataIngredientSet ingredientSet)
    {
        // Copies the default binder, white and black indices from the set's optical-data config
        // and converts the scientific engine model to its prediction-model DTO.
        return new OpticalDataCalculationConfigDto(
            ingredientSet.OpticalDataConfig.DefaultBinderIndex,
            ingredientSet.OpticalDataConfig.DefaultWhiteIndex,
            ingredientSet.OpticalDataConfig.DefaultBlackIndex,
            ingredientSet.ScientificEngineModel.ToPredictionModelDto());
    }

    public List<ColibriMeasuredSubstrateDto> GetSubstrateDtos(OpticalDataIngredientSet ingredientSet)
    {
        return GetSubstrateDtos(ingredientSet.Substrates);
    }

    public List<ColibriMeasuredSubstrateDto> GetSubstrateDtos(IList<Substrate> substrates)
    {
        // Keeps the input order, so a substrate's position here is the index calibration samples
        // use for it.
        return substrates.Select(s => s.ToDto()).ToList();
    }

    public LightDto GetLightDto(OpticalDataIngredientSet ingredientSet, BandpassCorrectedState bandpassCorrectedState)
    {
        // The scientific engine format enum is passed as its integer value.
        return LightDtoFactory.CreateFromColorimetryGlobals(
            (int)ingredientSet.ScientificEngineFormat,
            bandpassCorrectedState);
    }

    public List<ColibriCalibrationSampleDto> GetCalibrationSampleDtos(
        IEnumerable<IIngredientSet.IIngredient> ingredients,
        IEnumerable<CalibrationSample> calibrationSamples,
        IEnumerable<Substrate> substrates,
        bool hasOpticalContact)
    {
        // Maps each ingredient Oid to its position. ToDictionary throws if two ingredients share
        // an Oid.
        var ingredientMap = ingredients
            .Select((ingredient, index) => (ingredient.Oid, index))
            .ToDictionary(p => p.Oid, p => p.index);

        // Same Oid-to-position map for substrates; duplicate substrate Oids throw.
        var substrateMap = substrates
            .Select((substrate, index) => (substrate.Oid, index))
            .ToDictionary(p => p.Oid, p => p.index);

        // Each sample's concentrations are turned into position-indexed entries and sorted by that
        // index. For ingredients [A, B, C] and a sample holding C=0.2 and A=0.5, the lookups give
        // indices 2 and 0, and the list becomes (0, 0.5), (2, 0.2). A concentration or substrate
        // Oid missing from its map makes the dictionary lookup throw.
        return calibrationSamples.Select(calibrationSample => new ColibriCalibrationSampleDto(
            new CalibrationSampleDto(
                new SampleConfigDto(
                    topcoat_thickness: calibrationSample.Topcoat,
                    target_titer: calibrationSample.TargetTiter,
                    has_optical_contact: hasOpticalContact,
                    thickness: calibrationSample.Thickness),
                calibrationSample.Oid,
                calibrationSample.IngredientConcentrations
                    .Select(c => new ComponentConcentrationDto(
                        index: ingredientMap[c.IngredientOid],
                        concentration: c.Concentration))
                    .OrderBy(cc => cc.index)
                    .ToList(),
                substrateMap[calibrationSample.SubstrateOid],
                true,
                calibrationSample.NumberOfMeasurements,
                calibrationSample.RemissionOverWhite,
                calibrationSample.RemissionOverBlack,
                false),
            calibrationSample.BandpassCorrected)).ToList();
    }

    public List<ColibriCalibrationSampleDto> GetCalibrationSampleDtos(
        OpticalDataIngredientSet ingredientSet)
    {
        // Flattens the calibration samples of every optical-data ingredient into one sequence, but
        // indexes their concentrations against the full Ingredients list.
        return GetCalibrationSampleDtos(
            ingredientSet.Ingredients,
            ingredientSet.OpticalDataIngredients.SelectMany(i => i.CalibrationSamples),
            ingredientSet.Substrates,
            ingredientSet.HasOpticalContact);
    }

    public List<ColibriOpticalDataPigmentInputDto> GetOpticalDataPigmentInputDtos(
        OpticalDataIngredientSet ingredientSet)
    {
        // The index is the ingredient's position in Ingredients, matching the positions used for
        // calibration-sample concentrations. An ingredient without optical data gets null values
        // in every optical-data field and is marked not corrected. Every entry is flagged as used.
        return ingredientSet.Ingredients.Select((ingredient, index) =>
            new ColibriOpticalDataPigmentInputDto(
                new OpticalDataPigmentInputDto
                {
                    config = poco2SePigmentWrapper.GetPigmentConfigDto(ingredientSet, ingredient, index),
                    optical_data = new PigmentOpticalDataDto(
                        ingredient.OpticalData?.Tau,
                        ingredient.OpticalData?.Omega,
                        ingredient.OpticalData?.ConcentrationCorrection,
                        ingredient.OpticalData?.Lambda,
                        ingredient.OpticalData?.GF,
                        ingredient.OpticalData?.GB),
                    used = true
                },
                ingredient.OpticalData?.BandpassCorrected ?? Selratia.Compute.Abstractions.Enums.BandpassCorrectedState.NotCorrected)
        ).ToList();
    }

    private List<PigmentConfigDto> GetPigmentsConfigDtos(
        OpticalDataIngredientSet ingredientSet)
    {
        // Builds one config per ingredient in list order, passing its position, so pigment index n
        // refers to the same ingredient as concentration index n.
        return ingredientSet.Ingredients.Select((ingredient, index) =>
            poco2SePigmentWrapper.GetPigmentConfigDto(
                ingredientSet,
                ingredient,
                index)).ToList();
    }
}
