/*
 * Measurement conditions with implicit sequential values: M0 is 0 and the default, and
 * MeasurementConditionDHigh is 7.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the measurement condition.
/// </summary>
public enum MeasurementConditionEnum
{
#pragma warning disable CS1591
    M0,
    M1,
    M2,
    M3,
    MeasurementConditionC, MeasurementConditionD, MeasurementConditionDLow, MeasurementConditionDHigh,
#pragma warning restore CS1591
}
