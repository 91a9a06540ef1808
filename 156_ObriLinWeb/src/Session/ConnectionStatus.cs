/*
 * Connection states of a session: PendingReconnect keeps the session valid while a reconnect is
 * possible, and Disconnected means that wait ended without one.
 */
namespace ObriLin.Web.Session
{
    public enum ConnectionStatus
    {
        Unknown,
        Connected,

        /// <summary>
        /// The connection might have been reset or interrupted but the session is still valid because the user might reconnect
        /// </summary>
        PendingReconnect,

        /// <summary>
        /// The session has been ended, because there was no reconnect in a certain amount of time.
        /// </summary>
        Disconnected
    }
}
