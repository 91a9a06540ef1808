/*
 * Computes tinting of XYZ coordinates against a white point under an illuminant/observer and a
 * target norm, with the same argument order as IWhitenessCalculator.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface ITintingCalculator
{
    double Calculate(IlluminantObserver illuminantObserver, IHasXYZxy colorCoordXYZxy, IHasXYZxy whitePoint,
        TechnicalNormEnum targetNorm);
}
