/*
 * Contract yielding one contrast number from LabCh readings over white and over black.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IContrastCalculator
{
    double Calculate(IHasLabCh overWhite, IHasLabCh overBlack);
}
