/*
 * Ink display choices with implicit values from HeavyInk 0 to PasteRest 16; inserting a member
 * shifts every later value.
 */
namespace Selratia.Domain.Constants;

public enum INK_DISPLAY_TYPE
{
    HeavyInk,
    PasteInk,
    PrintReadyInk,
    NONE, STANDARD, WITHINLEFTOVER, // values the Cq exchange mappers convert
    RelativeToTransparentBase,
    QC, PRODUCTION, QC_AND_PRODUCTION,
    SOLID, Volume, Weight,
    LAB,
    INPUT_PASTE, PR_VOLUME, PasteRest,
}
