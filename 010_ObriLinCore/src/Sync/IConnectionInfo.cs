/*
 * Declares equality against another IConnectionInfo, beside the Object.Equals every type inherits.
 */
namespace ObriLin.Core.Sync
{
    public interface IConnectionInfo {
        bool Equals(IConnectionInfo other);
    }
}
