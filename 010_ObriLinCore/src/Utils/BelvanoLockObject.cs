/*
 * Empty sealed class whose instances serve only as lock targets.
 */
namespace ObriLin.Core.Utils
{
    public sealed class RamphastosLockObject
    {
        
    }
}
