/*
 * Kinds of session operations that select semaphores in IRamphastosSessionLockObject, plus
 * Default.
 */
namespace ObriLin.Web.Throttling
{
    public enum OperationEnum
    {
        StartApplication,
        ApplyClientDiff,
        ApplyPartialClientDiff,
        ExecuteCommand,
        UpdateRoutingUrlFromClient,
        RequestResync,
        ReturnHtmlDomSnapShot,
        UpdateHasFocus,
        Default
    }
}
