namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
/// <summary>
/// M0 starts at zero, and Wildcard, which has no explicit number, takes seven after M3. Plain M2
/// here has no counterpart in MeasuringModeEnum.
/// </summary>
public enum CommonFilterEnum
{
    M0 = 0,         // Normal measuring mode without a filter.
    M1 = 1,         // With a UV filter.
    M2 = 2,         // With a cutoff filter, cutoff wavelength another than 400 nm.
    M2_400 = 3,     // With a cutoff filter, cutoff wavelength 400 nm.
    M2_420 = 4,     // With a cutoff filter, cutoff wavelength 420 nm.
    M2_460 = 5,     // With a cutoff filter, cutoff wavelength 460 nm.
    M3 = 6,          // With a polarising filter and a UV filter that can either emit measurements on the incident light with the polarising filter (M3R) or not (M3I).
    Wildcard
}
