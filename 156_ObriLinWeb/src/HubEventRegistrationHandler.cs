/*
 * Ties three event registrations for a session container to the lifetime of one object. The
 * constructor registers for application model transitions, authentication and open-view requests,
 * and keeps each handler that the registration returns. Dispose passes those same handler
 * instances back to unregister, so the handlers stay registered until Dispose is called.
 */
using System;
using ObriLin.Web.Events;
using ObriLin.Web.Session;

namespace ObriLin.Web
{
    class HubEventRegistrationHandler : IDisposable
    {
        /// <summary>
        /// Kept only because unregistering needs the exact handler returned at registration.
        /// </summary>
        private readonly ObriLin.Core.RamphastosApplicationModel.ApplicationModelTransitionRequestHandler transitionRequestHandler;
        private readonly ObriLin.Core.RamphastosApplicationModel.AuthenticationRequestHandler authenticationHandler;
        private readonly OpenViewRequestedEventHandler openViewRequestedEventHandler;
        private readonly IRamphastosEventRegistrationLiveCycle eventRegistrationLiveCycle;
        private readonly ISessionContainer sessionContainer;

        public HubEventRegistrationHandler(ISessionContainer sessionContainer, 
            IRamphastosEventRegistrationLiveCycle eventRegistrationLiveCycle)
        {
            this.sessionContainer = sessionContainer;
            this.eventRegistrationLiveCycle = eventRegistrationLiveCycle;

            // Each registration returns the handler instance that Dispose later removes.
            this.transitionRequestHandler = eventRegistrationLiveCycle.RegisterForApplicationModelTransition(sessionContainer);
            this.authenticationHandler = eventRegistrationLiveCycle.RegisterForAuthentication(sessionContainer);
            this.openViewRequestedEventHandler = eventRegistrationLiveCycle.RegisterForOpenViewRequested(sessionContainer);
        }
        public void Dispose()
        {
            // Unregisters in the same order the constructor registered.
            eventRegistrationLiveCycle.UnregisterForApplicationModelTransition(sessionContainer, transitionRequestHandler);
            eventRegistrationLiveCycle.UnregisterForAuthentication(sessionContainer, authenticationHandler);
            eventRegistrationLiveCycle.UnregisterForOpenViewRequested(sessionContainer, openViewRequestedEventHandler);
        }
    }
}
