using System;
using System.Linq;

namespace ObriLin.Web.Session
{
    /// <summary>
    /// This class represents a locked (read or write) access to the cached SessionContainer. Blocks of this type have to be used
    /// with using-constructs.
    /// </summary>
    public class CachedSessionAccess : IDisposable
    {
        private readonly SessionCache sessionCache;

        /// <summary>
        /// The sessionId, that has been used to retrieve this instance.
        /// </summary>
        public string SessionId { get; private set; }

        /// <summary>
        /// Reference to the sessionContainer (stored in cache) that has been retrieved with this access.
        /// </summary>
        public ISessionContainer SessionContainer { get; private set; }

        internal CachedSessionAccess(SessionCache sessionCache, string sessionId, ISessionContainer sessionContainer)
        {
            this.SessionId = sessionId;
            this.SessionContainer = sessionContainer;
            this.sessionCache = sessionCache;
        }

        /// <summary>
        /// Refreshes the sessionController by re-reading it from cache.
        /// </summary>
        public void RefreshController()
        {
            // The container is replaced by a fresh read from the cache, so any reference to the
            // previous container stays stale.
            this.SessionContainer = sessionCache.LoadSession(this.SessionId);
        }

        public void Dispose()
        {
            // The cache lock is released with this instance as the key, so each access must be
            // disposed exactly once.
            sessionCache.Release(this);
        }
    }
}
