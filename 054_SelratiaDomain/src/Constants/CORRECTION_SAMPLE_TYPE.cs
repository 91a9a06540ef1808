namespace Selratia.Domain.Constants;

/// <summary>
/// The kind of sample a correction searches with, as stored in a result's SearchSampleType.
/// </summary>
public enum CORRECTION_SAMPLE_TYPE
{
    NewSampleFromWhiteTile
}
