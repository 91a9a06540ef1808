/*
 * CalculateValue compares two LabCh colours, and CalculateRating maps the result to a rating that
 * may be null.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IGreyScaleIso105A05Calculator
{
    double CalculateValue(IHasLabCh target, IHasLabCh sample);
    double? CalculateRating(double value);
}
