/*
 * Exposes a read-only RamphastosWindowModel on the implementing type.
 */
namespace ObriLin.Core
{
    public interface IHasWindowModel
    {
        RamphastosWindowModel WindowModel { get; }
    }
}
