/*
 * Checks the colorant set for null, then hands the partial formulation, calibration sample,
 * parameters, input type and optional progress to inkFormulationService. The method returns
 * nothing of its own.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Computation.Formulation;

/// <summary>
/// The per-sample step of OpticalDataInkFormulationService: derives the solids of one calibration
/// sample of the colorant set through the ink formulation service.
/// </summary>
public partial class OpticalDataInkFormulationService
{
    public void CalculateSolidsForSingleCalibrationSampleForInks(
        ColorantSet colorantSet,
        Sample calibrationSample,
        FormulationParameters formulationParameters,
        IPartialFormulation partialFormulation,
        InkCalibrationSampleInputType inputType,
        IProgress<ProgressInformation>? progress = null)
    {
        // Only colorantSet is checked here, and it is not passed on; the other arguments reach the
        // service as given.
        Check.ArgumentNullCheck(colorantSet, nameof(colorantSet), nameof(CalculateSolidsForSingleCalibrationSampleForInks));

        // progress stays null when the caller gives none.
        inkFormulationService.CalculateSolidsForSingleCalibrationSampleForInks(
            partialFormulation,
            calibrationSample,
            formulationParameters,
            inputType,
            progress);
    }
}
