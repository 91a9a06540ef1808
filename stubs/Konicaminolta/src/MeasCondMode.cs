namespace Konicaminolta;

/// <summary>Stand-in for the SDK's measurement mode: colour, gloss or opacity.</summary>
public enum MeasCondMode
{
    ColorOnly,
    ColorAndGloss,
    GlossOnly,
    Opacity,

    // Other SDK versions' spellings of the same modes.
    SPIN = ColorOnly,
    SCI_SCE = ColorAndGloss,
    GLOSS = GlossOnly,
    OPACITY = Opacity,
    Reflectance = ColorOnly,
    MEAS_COND_REFLECTANCE = ColorOnly,
    MEAS_COND_REFLECTANCE_GLOSS = ColorAndGloss,
    MEAS_COND_GLOSS = GlossOnly,
    MEAS_COND_OPACITY = Opacity
}
