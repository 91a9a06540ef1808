/*
 * Pairs a measurement's error status list with its spectral values, both set only at construction.
 */
namespace TelbeTro;

public class M3ApMeasurement
{
    public M3ApMeasurement(MeasurementErrorStatusList errors, double[] spectralData)
    {
        Errors = errors;
        // The caller's array is kept by reference, so the caller's later edits show here.
        SpectralData = spectralData;
    }

    public MeasurementErrorStatusList Errors { get; }

    public double[] SpectralData { get; }
}
