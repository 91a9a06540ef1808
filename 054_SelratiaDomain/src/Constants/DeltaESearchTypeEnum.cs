namespace Selratia.Domain.Constants;

/// <summary>
/// Colour difference formula of a colour search: CIE ΔE*ab (1976), CIEDE2000 or CMC. DeltaE76 is
/// the user interface's name for DeltaE. Stored in the user interface settings.
/// </summary>
public enum DeltaESearchTypeEnum
{
    DeltaE = 0,
    DeltaE00 = 1,
    DeltaECmc = 2,
    DeltaE76 = DeltaE
}
