/*
 * Sealed type whose internal constructor keeps code outside this assembly from creating instances.
 */
namespace ObriLin.Core.Threading;

public sealed class UniqueUsedType
{
    internal UniqueUsedType()
    {
    }
}
