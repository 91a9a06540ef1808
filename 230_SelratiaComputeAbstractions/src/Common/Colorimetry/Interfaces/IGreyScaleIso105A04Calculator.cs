/*
 * Works in two steps: CalculateValue compares the target and sample LabCh, and CalculateRating
 * turns such a value into an optional rating.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IGreyScaleIso105A04Calculator
{
    double CalculateValue(IHasLabCh target, IHasLabCh sample);
    double? CalculateRating(double deltaEgs);
}
