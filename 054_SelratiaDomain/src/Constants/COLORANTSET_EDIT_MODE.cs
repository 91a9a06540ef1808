/*
 * Short-backed edit modes grouped by tens, where New ends in 0 and Edit ends in 1. PIGMENT has no
 * value, so it follows EDIT_OPTION (31) and becomes 32.
 */
namespace Selratia.Domain.Constants
{
    public enum COLORANTSET_EDIT_MODE : short
    {
        NEW_INGREDIENT = 0,
        EDIT_INGREDIENT = 1,
        NEW_GROUP = 10,
        EDIT_GROUP = 11,
        NEW_KEY = 20,
        EDIT_KEY = 21,
        NEW_OPTION = 30,
        EDIT_OPTION = 31,
        PIGMENT,
    }
}
