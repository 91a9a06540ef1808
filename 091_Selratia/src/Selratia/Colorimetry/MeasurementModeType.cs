using Selratia.Domain.Constants;

namespace Selratia.Colorimetry;

/// <summary>
/// Kind of sample an artificial spectrum is stored as (the sample row's SampleType).
/// </summary>
public enum MeasurementModeType
{
    // An artificial target is a standard, as the business layer writes SAMPLE_TYPE for a new sample.
    SpectralData = (int)SAMPLE_TYPE.Standard,
}
