/*
 * A RamphastosModule subclass whose Configure override is empty, configuring nothing.
 */
namespace ObriLin.Core;

public class EmptyModule : RamphastosModule
{
    protected override void Configure()
    {
    }
}
