using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Domain.DomainMethods.ColorantSetAggregate;

/// <summary>
/// Gives every calibration sample of a colorant set that has no viscosity the viscosity of its
/// ingredient's closest viscosity calibration, in the unit of the formulation parameters.
/// </summary>
public static class ColorantSetViscosityExtensions
{
    public static void FixAllCalibrationSampleViscosityProperties(this ColorantSet colorantSet,
        IViscosityService viscosityService, FormulationParameters formulationParameters,
        IProgress<ProgressInformation> progress)
    {
        foreach (var ingredient in colorantSet.ColorantSetIngredient.Select(c => c.Ingredient).Where(i => i != null))
        {
            var calibration = viscosityService.GetClosestViscosityCalibration(formulationParameters, ingredient, progress);
            if (calibration == null || !calibration.HasViscosityDefined())
            {
                continue;
            }

            var viscosity = viscosityService.ConvertViscosityUnit(calibration.GetViscosity(),
                calibration.GetViscosityUnitOrDefault(), formulationParameters.GetViscosityUnitOrDefault(), progress);
            foreach (var sample in ingredient.GetCalibrationSamples().Where(s => s.Viscosity == null))
            {
                sample.Viscosity = viscosity;
            }
        }
    }
}
