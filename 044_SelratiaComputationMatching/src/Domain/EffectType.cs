namespace Selratia.Computation.Matching.Domain;

/// <summary>
/// Effect plating of a metallic ingredient, kept as an int in the ingredient's Effect column.
/// </summary>
public enum EffectType
{
    MicaBased,
    NonMica,
}
