using ObriLin.Web.Events;

namespace ObriLin.Web.Session
{
    /// <summary>
    /// A session is a container that holds all information about a belvano application session.
    /// </summary>
    public interface ISessionCache
    {
        /// <summary>
        /// Session stopped for whatever reason.
        /// Session still available.
        /// </summary>
        event SessionEventHandler SessionStopped;

        /// <summary>
        /// Session stopped by user.
        /// Session already removed.
        /// </summary>
        event SessionEventHandler SessionRemovedFromCache;

        /// <summary>
        /// The session id has been changed. It could be the ApplicationModelTransition.
        /// </summary>
        event SessionIdChangedEventHandler SessionIdChanged;

        /// <summary>
        /// An application model transition happened.
        /// </summary>
        event SessionIdChangedEventHandler ApplicationModelTransitionCompleted;
    }
}
