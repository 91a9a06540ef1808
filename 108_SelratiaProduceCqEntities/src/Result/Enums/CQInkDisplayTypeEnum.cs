/*
 * Holds the same three values, 0 to 2, that begin CQINK_DISPLAY_TYPEEnum.
 */
namespace Selratia.Produce.Cq.Entities.Result.Enums;

public enum CQInkDisplayTypeEnum
{
    HeavyInk = 0,
    PasteInk = 1,
    PrintReadyInk = 2
}
