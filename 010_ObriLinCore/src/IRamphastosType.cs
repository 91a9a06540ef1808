/*
 * Internal interface exposing a string named RamphastosType.
 */
namespace ObriLin.Core
{
    internal interface IRamphastosType
    {
        string RamphastosType { get; }
    }
}
