using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Prepares and normalises formulation parameters.
/// </summary>
public interface IFormulationParametersService
{
    /// <summary>
    /// Returns parameters adapted for a correction, based on whether the input is solids and on the
    /// manual calculation mode.
    /// </summary>
    FormulationParameters GetFormulationParamsForCorrection(
        bool inputIsSolids, MANUAL_RECIPE_CALC_MODE mode, FormulationParameters formulationParameters);

    /// <summary>
    ///     Normiert die einzugebenden Konzentrationen auf Sollmenge/Massenanteilsummer bzw Sollmenge/Volumenanteilsumme
    ///     Uses "formulationParameters.IsVolumetric" for normating.
    ///     Uses "sampleRow.TargetColorant" for relative volumetric target calculation.
    /// </summary>
    void ScaleFormulationConcentrations(
        FormulationParameters formulationParameters,
        Sample? sampleRow = null);
}
