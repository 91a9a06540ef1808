/*
 * Walks every calibration sample of every ingredient in a colorant set and passes each one to a
 * per-sample solids calculation. A partial formulation, the formulation parameters and the set's
 * ink calibration input type are built once beforehand and shared by all samples.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Computation.Formulation;

public partial class OpticalDataInkFormulationService(
    IInkFormulationService inkFormulationService,
    IFormulationService formulationService,
    IFormulationParametersFactory formulationParametersFactory,
    IColibriLoggerSingleton logger,
    IViscosityService viscosityService) : IOpticalDataInkFormulationService
{
    private readonly IInkFormulationService inkFormulationService = inkFormulationService;
    private readonly IFormulationService formulationService = formulationService;
    private readonly IFormulationParametersFactory formulationParametersFactory = formulationParametersFactory;
    private readonly IColibriLoggerSingleton logger = logger;
    private readonly IViscosityService viscosityService = viscosityService;

    public void CalculateSolidsFromFormulationConcentrationForPrintingIndustry(ColorantSet colorantSet)
    {
        // The query is deferred, so samples are read only when the loop runs, and an ingredient
        // without calibrations adds none.
        var samples = colorantSet
            .ColorantSetIngredient.SelectMany(i => i.Ingredient.IngredientCalibrations.Select(c => c.Sample));

        // Built once with an undefined coating type and reused for every sample.
        var partialFormulation = formulationService.CreatePartialFormulation(colorantSet, CoatingTypeEnum.Undefined);

        var formulationParameters = formulationParametersFactory.Create(colorantSet);

        var inkCalibrationSampleInputType = colorantSet.GetInkCalibrationSampleInputTypeOrDefault();

        // Samples are not de-duplicated, so one reached through several calibrations is handled
        // once per occurrence.
        foreach (var sample in samples)
            CalculateSolidsForSingleCalibrationSampleForInks(
                colorantSet,
                sample,
                formulationParameters,
                partialFormulation,
                inkCalibrationSampleInputType);
    }
}
