using ObriLin.Web.Throttling;

namespace ObriLin.Web.Session
{
    /// <summary>
    /// This is a dummy locking object, that is required for not-existing or non-registered sessions at the initialization stage. This implementation
    /// doesnt enforce any kind of locking.
    /// </summary>
    public class DummySessionLockObject : RamphastosSessionLockObject
    {
    }
}
