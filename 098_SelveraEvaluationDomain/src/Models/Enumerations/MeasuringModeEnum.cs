namespace Selvera.Evaluation.Domain.Models.Enumerations;
/// <summary>
/// Wildcard takes zero, so M0 is one here, while in CommonFilterEnum M0 is zero. Map between them
/// by name.
/// </summary>
public enum MeasuringModeEnum
{
    Wildcard,
    M0,         // Normal measuring mode without a filter.
    M1,         // With a UV filter.
    M2_400,     // With a cutoff filter, cutoff wavelength 400 nm.
    M2_420,     // With a cutoff filter, cutoff wavelength 420 nm.
    M2_460,     // With a cutoff filter, cutoff wavelength 460 nm.
    M3          // With a polarising filter and a UV filter that can either emit measurements on the incident light with the polarising filter (M3R) or not (M3I).
}
