/*
 * Defines a closed set of library modes as fixed instances that wrap an integer. FromInt maps 0 to
 * DbBrowse, 1 to DbSearch and any other value to None.
 */
namespace Selratia.Ui.Library;

public sealed class LibraryMode
{
    public readonly int Mode;

    private LibraryMode(int mode)
    {
        Mode = mode;
    }

    public static readonly LibraryMode DbBrowse = new(0);
    public static readonly LibraryMode DbSearch = new(1);
    public static readonly LibraryMode None = new(-1);

    public static LibraryMode FromInt(int value)
    {
        return value switch
        {
            0 => DbBrowse,
            1 => DbSearch,
            _ => None
        };
    }
}
