namespace Konicaminolta;

/// <summary>
/// Stand-in for the SDK's ids of the data a stored target or sample holds (spectra and gloss).
/// SDK versions spell the same data differently; each spelling is kept.
/// </summary>
public enum DataId
{
    REFLECT_SCI,
    REFLECT_SCE,
    GLOSS,
    DATA_SPEC_SCI = REFLECT_SCI,
    DATA_SPEC_SCE = REFLECT_SCE,
    DATAID_GLOSS = GLOSS
}
