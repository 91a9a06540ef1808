namespace Konicaminolta;

/// <summary>Stand-in for the SDK's measurement area (aperture) setting.</summary>
public enum MeasArea
{
    None,
    Auto,
    Lav,
    LMav,
    Mav,
    Sav,
    Moving,

    Main,
    VALUE_MEAS_AREA_DEFAULT
}
