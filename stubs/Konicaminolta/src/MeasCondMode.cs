namespace Konicaminolta;

/// <summary>Stand-in for the SDK's measurement mode: colour, gloss or opacity.</summary>
public enum MeasCondMode
{
    ColorOnly,
    ColorAndGloss,
    GlossOnly,
    Opacity
}
