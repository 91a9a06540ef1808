/*
 * Provides additional header content and an entry script tag as strings.
 */
namespace ObriLin.Core
{
    public interface IRamphastosIndexFileExtender
    {
        string AdditionalHeaderContent { get; }
        string RamphastosEntryScriptTag { get; }
    }
}
