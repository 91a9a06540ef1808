/*
 * Declares one calibration of substrate absorbency from a spectrum and an expected percentage for
 * one ingredient of a colorant set. It also takes the substrate, the spectrum condition, the ink
 * display type, the viscosity, the thickness in millimetres, progress reporting and a cancellation
 * token.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISubstrateAbsorbencyCalibrator4
{
    /// <summary>
    /// Returns a tuple of a double, a string and a list of ColibriWarning.
    /// </summary>
    Tuple<double, string, List<ColibriWarning>> CalculateSubstrateAbsorbency(
        double[] spectrum, double expectedPercentage, Guid ingredientOid, ColorantSet colorantSet,
        Substrate substrate,
        SpectrumCondition spectrumCondition,
        InkDisplayTypeSafe inkDisplayTypeSafe, ViscosityUnitObject viscosityUnitObject, double? viscosity,
        double thicknessInMm,
        IProgress<ProgressInformation> progress, CancellationToken ct);
}
