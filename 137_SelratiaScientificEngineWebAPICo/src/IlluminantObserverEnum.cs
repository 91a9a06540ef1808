namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the illuminant and observer combinations on which the value of a color is calculated, expressed in CIE XYZ coordinates.
/// </summary>
public enum IlluminantObserverEnum
{
#pragma warning disable CS1591
    /// <summary>
    /// Values are implicit from 0 in declaration order, so new members belong at the end to keep
    /// existing numbers.
    /// </summary>
    D50Two,
    D50Ten,
    D55Two,
    D55Ten,
    D65Two,
    D65UvCutTwo,
    D65UvCutTen,
    D65Ten,
    D75Two,
    D75Ten,
    ATwo,
    ATen,
    CTwo,
    CTen,
    F2Two,
    F2Ten,
    F7Two,
    F7Ten,
    F11Two,
    F11Ten,
    NaTwo,
    NaTen,
    Ul30Two,
    Ul30Ten,
    #region LED Light Sources - ISO 23603:2005(E)
    /// <summary>
    /// Unlike the members above, each LED pair lists the Ten observer before Two.
    /// </summary>
    LedB1Ten,
    LedB1Two,
    LedB2Ten,
    LedB2Two,
    LedB3Ten,
    LedB3Two,
    LedB4Ten,
    LedB4Two,
    LedB5Ten,
    LedB5Two,
    LedBh1Ten,
    LedBh1Two,
    LedRgb1Ten,
    LedRgb1Two,
    LedV1Ten,
    LedV1Two,
    LedV2Ten,
    LedV2Two,
    #endregion
#pragma warning restore CS1591
    D60Ten, D60Two, F10Ten, F10Two, F12Ten, F12Two, F1Ten, F1Two, F3Ten, F3Two, F4Ten, F4Two, F5Ten, F5Two, F6Ten, F6Two, F8Ten, F8Two, F9Ten, F9Two, Unknown,
}
