/*
 * Declares numeric helpers: thickness conversion to and from millimeters, overloaded on two unit
 * enum types, plus range rounding and a NaN test.
 */
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Conversion service
/// </summary>
public interface IConversion
{
    double ThicknessToMillimeter(double value, THICKNESS_UNIT unit);
    double ThicknessFromMillimeter(double value, THICKNESS_UNIT unit);

    //To avoid breaking changes.
    double ThicknessToMillimeter(double value, ThicknessUnit unit);
    double ThicknessFromMillimeter(double value, ThicknessUnit unit);
    /// <summary>
    /// Takes both bounds by ref, so the caller's minimum and maximum can be changed in place.
    /// </summary>
    double RoundUpAndDown(ref double minValue, ref double maxValue);

    double GetRoundValue(double range);

    bool IsNaN(double d);
}
