/*
 * Computes whiteness of XYZ coordinates relative to a white point, following the norm given as
 * targetNorm.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IWhitenessCalculator
{
    double Calculate(IlluminantObserver illuminantObserver, IHasXYZxy colorCoordXYZxy, IHasXYZxy whitePoint,
        TechnicalNormEnum targetNorm);
}
