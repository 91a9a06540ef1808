/*
 * Declares solids calculations for ink colorant sets. One runs over a whole colorant set. The
 * other handles a single calibration sample with formulation parameters, a partial formulation, an
 * input type and a progress reporter. Both return void, so their effect shows only through side
 * effects, never a returned value.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Services;
using System;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Interface for all the calculations needed for a colorant set.
/// </summary>
public interface IOpticalDataInkFormulationService
{
    void CalculateSolidsFromFormulationConcentrationForPrintingIndustry(ColorantSet colorantSet);

    /// <summary>
    /// This is the only member here that reports progress, through the
    /// IProgress&lt;ProgressInformation&gt; argument.
    /// </summary>
    void CalculateSolidsForSingleCalibrationSampleForInks(
        ColorantSet colorantSet,
        Sample calibrationSample,
        FormulationParameters formulationParameters,
        IPartialFormulation partialFormulation,
        InkCalibrationSampleInputType inputType,
        IProgress<ProgressInformation> progress);
}
