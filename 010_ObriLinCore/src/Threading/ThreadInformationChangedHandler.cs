/*
 * Delegate that passes only the sender when thread information changes.
 */
namespace ObriLin.Core.Threading
{
    public delegate void ThreadInformationChangedHandler(object sender);
}
