using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;
using ObriLin.Core;
using ObriLin.Core.ApplicationModel;
using ObriLin.Web.Authentication;
using ObriLin.Web.Exceptions;
using ObriLin.Web.SessionExecution;
using ObriLin.Core.Threading;

namespace ObriLin.Web.Session
{
    /// <summary>
    /// A representation of an existing session. Use it e.g. to alter the session and hence the subsequent client-page.
    /// </summary>
    public class RamphastosSessionAccess : IDisposable
    {
        private readonly CachedSessionAccess cachedAccess;

        private readonly HubEventRegistrationHandler hubEventRegistration;

        private readonly RamphastosExecutionContext executionContext;

        /// <summary>
        /// Constructor used e.g. by the session generator when the session is created and the first hub instance and referenced session is created.
        /// Also used to restore a session after a disconnect.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="hub">RamphastosHub instance for this connection, might be null if no connection / hub instance exists</param>
        internal RamphastosSessionAccess(string sessionId, ISessionExecutionContext hub = null)
        {
            // If any check below throws, the cached access obtained here is not disposed by this
            // constructor.
            cachedAccess = SessionCache.Instance.GetCachedSessionAccess(sessionId);

            if (cachedAccess == null)
            {
                throw new SessionInvalidException(string.Format("The cachedAccess for given session access was null (SessionId='{0}')!", sessionId));
            }

            if (cachedAccess.SessionContainer == null)
            {
                throw new SessionInvalidException(string.Format("The sessionController for given session access was null (SessionId='{0}')!", sessionId));
            }

            // The container's own id must match, which guards against the cache returning another
            // session's state.
            if (cachedAccess.SessionContainer.SessionId != sessionId)
            {
                throw new SessionInvalidException(string.Format("The SessionId does not match the sessionId of the session container (SessionId='{0}', ContainerSessionId={1})!", sessionId, cachedAccess.SessionContainer.SessionId));
            }

            if (hub != null)
            {
                hubEventRegistration = new(cachedAccess.SessionContainer, hub.EventRegistrationHandler);
            }
            else
            {
                hubEventRegistration = null;
            }

            // The cast assumes the container implements ISessionContainerInternal. Otherwise the
            // null result throws on the property access.
            executionContext = new RamphastosExecutionContext((cachedAccess.SessionContainer as ISessionContainerInternal).ExecutionContextInfo);
        }

        /// <summary>
        /// This method returns the window model with the given id from the application model of this RamphastosSessionAccess.
        /// </summary>
        /// <returns>The RamphastosWindowModel for the given window</returns>
        public RamphastosWindowModel GetWindowModel(string windowId)
        {
            return cachedAccess.SessionContainer.ApplicationModel.GetWindowModel(windowId);
        }

        /// <summary>
        /// This method returns the window model of the default window from the application model of this RamphastosSessionAccess.
        /// </summary>
        /// <returns>The RamphastosWindowModel for the default window</returns>
        public RamphastosWindowModel GetDefaultWindowModel()
        {
            // The default window is looked up by the fixed id "default".
            return GetWindowModel("default");
        }

        /// <summary>
        /// The session Id of the current object
        /// </summary>
        public string SessionId
        {
            get { return SessionContainer.SessionId; }
        }

        /// <summary>
        /// Releases the event registration, the cached session access and the execution context.
        /// Calling dispose is mandatory to keep a sound resource management!
        /// </summary>
        public void Dispose()
        {
            if (hubEventRegistration != null)
            {
                hubEventRegistration.Dispose();
            }
            // The event registration is released before the cache access, while the container is
            // still held.
            cachedAccess.Dispose();

            executionContext.Dispose();
        }

        public RamphastosSessionAccess GetSessionAccess(string sessionId)
        {
            // The new access is created without a hub, so it registers no hub events, and the
            // caller must dispose it.
            RamphastosSessionAccess r = new RamphastosSessionAccess(sessionId);
            return r;
        }
        public RamphastosSessionAccess GetSessionAccess(Claim claim)
        {
            return GetSessionAccess(claim.Value);
        }


        internal ISessionContainer SessionContainer => cachedAccess.SessionContainer;

        public string AccessToken
        {
            get
            {
                var tokenHandler = new BelvanoTokenHandler();

                ClaimsIdentity claimsIdentity;

                if (SessionContainer.ApplicationModel.Identity == null)
                {
                    // A session with no identity gets a newly created anonymous identity on each
                    // read, so the tokens written for it can differ between reads.
                    claimsIdentity = RamphastosHub.SessionGenerator.CreateAnonymousIdentity();
                }
                else
                {
                    claimsIdentity = SessionContainer.ApplicationModel.Identity;
                }

                string token = tokenHandler.WriteToken(claimsIdentity);
                return token;
            }
        }
    }
}
