/*
 * Reduces one LabCh colour to a single angle value; the illuminant comes from the IHasLabCh
 * itself.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IIndividualTypeAngleCalculator
{
    double Calculate(IHasLabCh labCh);
}
