/*
 * Computes transparency from the over-white, over-black and substrate XYZ coordinates.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface ITransparencyCalculator
{
    double Calculate(IHasXYZxy overWhite, IHasXYZxy overBlack, IHasXYZxy substrate);
}
