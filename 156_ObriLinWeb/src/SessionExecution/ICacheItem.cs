namespace ObriLin.Web.SessionExecution
{
    /// <summary>
    /// One server-to-client call held back in a session's execution cache until the timer sends it.
    /// </summary>
    internal interface ICacheItem
    {
    }
}
