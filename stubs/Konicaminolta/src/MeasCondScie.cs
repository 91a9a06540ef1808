namespace Konicaminolta;

/// <summary>Stand-in for the SDK's specular component setting (SCI, SCE or both).</summary>
public enum MeasCondScie
{
    None,
    Scie,
    Sce,
    ScieSce
}
