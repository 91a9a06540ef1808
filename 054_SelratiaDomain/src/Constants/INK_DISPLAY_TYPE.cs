namespace Selratia.Domain.Constants;

public enum INK_DISPLAY_TYPE
{
    /// <summary>
    /// Each member selects which ink amount is displayed.
    /// </summary>
    HeavyInk,
    PasteInk,
    PrintReadyInk,
    NONE, STANDARD, WITHINLEFTOVER, // values the Cq exchange mappers convert
    RelativeToTransparentBase,
    // used by 066_SelratiaComputation
    QC, PRODUCTION, QC_AND_PRODUCTION,
    // used by 132_SelratiaServices
    SOLID, Volume, Weight,
    // used by 149_SelratiaUI
    LAB,
    INPUT_PASTE, PR_VOLUME, PasteRest, // used by 159_Selratia
}
