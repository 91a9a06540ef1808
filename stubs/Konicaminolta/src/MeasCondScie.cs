namespace Konicaminolta;

/// <summary>Stand-in for the SDK's specular component setting (SCI, SCE or both).</summary>
public enum MeasCondScie
{
    None,
    Scie,
    Sce,
    ScieSce,

    // Other SDK versions' spellings: SPIN = specular included (SCI), SPEX = excluded (SCE).
    SPIN = Scie,
    SPEX = Sce,
    SCE_SCI = ScieSce,
    MEAS_COND_SCI = Scie,
    MEAS_COND_SCE = Sce,
    MEAS_COND_SCI_SCE = ScieSce
}
