/*
 * Computes yellowness from one XYZ set under an illuminant/observer and a norm; unlike whiteness,
 * it takes no white point.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IYellownessCalculator
{
    double Calculate(IlluminantObserver illuminantObserver, IHasXYZxy xyZxyDto, TechnicalNormEnum targetNorm);
}
