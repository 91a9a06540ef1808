/*
 * Colorant set editor modes, numbered explicitly from 0 to 3.
 */
namespace Selratia.Domain.Constants
{
    public enum COLORANTSET_EDITOR_MODE
    {
        NEW_COLORANTSET = 0,
        EDIT_COLORANTSET = 1,
        EDIT_NEW_COLORANTSET = 2,
        DEFAULT = 3,
    }
}
