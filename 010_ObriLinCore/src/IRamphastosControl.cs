/*
 * Controls expose a settable window model, unlike the read-only IHasWindowModel.
 */
namespace ObriLin.Core
{
    public interface IRamphastosControl
    {
        RamphastosWindowModel WindowModel { get; set; }
    }
}
