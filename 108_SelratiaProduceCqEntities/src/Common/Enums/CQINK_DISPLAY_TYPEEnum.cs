namespace Selratia.Produce.Cq.Entities.Common.Enums;

/// <summary>
/// Same names and values as CQInkDisplayTypeEnum in the Result namespace.
/// </summary>
public enum CQINK_DISPLAY_TYPEEnum
{
    HeavyInk = 0,
    PasteInk = 1,
    PrintReadyInk = 2,
    NONE, STANDARD, WITHINLEFTOVER, // values the Cq exchange mappers convert
    LIQUID, SOLID, UV,
}
