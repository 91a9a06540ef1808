namespace Selratia.Domain.Constants;

/// <summary>
/// State of a user interface element as the control-state settings store it (one byte per
/// element): enabled, disabled or hidden, and the further states some screens use. GuiElementState
/// holds the display names of the first three.
/// </summary>
public enum GUI_ELEMENT_STATE : byte
{
    ENABLED = 0,
    DISABLED = 1,
    HIDDEN = 2,
    ACTIVATED = 3,
    ACTIVE = 4,
    DEFAULT = 5,
    EDIT = 6,
    VIEW_ONLY = 7,
    MANDATORY = 8,
    OPTIONAL = 9,
    VISIBLE = 10,
    INVISIBLE = 11,
    VISIBLE_AND_ENABLED = 12
}
