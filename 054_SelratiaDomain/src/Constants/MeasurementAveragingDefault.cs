/*
 * Averaging defaults: disabled, minimum 3 and maximum 10 measurements, over-white first,
 * over-black optional; 20 is a separate upper count.
 */
namespace Selratia.Domain.Constants;

public static class MeasurementAveragingDefault
{
    public const bool MeasurementAveragingEnabled = false;

    public const bool AllOverWhiteMeasurementsFirst = true;

    public const int MinimumNumberOfMeasurementsToAverage = 3;

    public const int MaximumNumberOfMeasurementsToAverage = 10;

    public const bool OverBlackMeasurementMandatory = false;

    public const int MaximumPossibleNumberOfMeasurementsToAverage = 20;

}
