/*
 * An empty class whose instances carry nothing but their identity, for example as the target of a
 * lock statement.
 */
namespace Selratia.Framework.Synchronization;

public class LockObject
{
}
