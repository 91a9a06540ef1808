/*
 * Int codes for the actions a caller can request, with a fixed COM GUID; numbering starts at 1, so
 * the default value 0 names no action.
 */
namespace DRADETEC
{
    [System.Runtime.InteropServices.Guid("12C63240-3C65-470A-A855-D0E2E7904EA0")]
    public enum TActionCode : int
    {
        ActionLinePurge = 1,
        ActionAgitate = 2
    }
}
