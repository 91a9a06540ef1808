/*
 * Three GUI element states; ENABLED is zero, so it is the default.
 */
namespace Selratia.Produce.Cq.Entities.Constants;

public enum GuiElementStateEnum
{
    ENABLED,
    DISABLED,
    HIDDEN
}
