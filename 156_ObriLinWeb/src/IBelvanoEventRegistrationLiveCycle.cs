/*
 * Hooks a session container up to application model transitions, authentication requests and
 * open-view requests. Each Register method returns the handler it attached. That same handler
 * instance is then passed to the matching Unregister method to detach it from that container.
 */
using ObriLin.Core;
using ObriLin.Web.Events;
using ObriLin.Web.Session;

namespace ObriLin.Web
{
    internal interface IRamphastosEventRegistrationLiveCycle
    {
        RamphastosApplicationModel.ApplicationModelTransitionRequestHandler RegisterForApplicationModelTransition(ISessionContainer sessionContainer);

        void UnregisterForApplicationModelTransition(ISessionContainer sessionContainer, RamphastosApplicationModel.ApplicationModelTransitionRequestHandler transitionRequestHandler);

        RamphastosApplicationModel.AuthenticationRequestHandler RegisterForAuthentication(ISessionContainer sessionContainer);

        void UnregisterForAuthentication(ISessionContainer sessionContainer, RamphastosApplicationModel.AuthenticationRequestHandler authenticationHandler);

        OpenViewRequestedEventHandler RegisterForOpenViewRequested(ISessionContainer sessionContainer);

        void UnregisterForOpenViewRequested(ISessionContainer sessionContainer, OpenViewRequestedEventHandler openViewRequestedEventHandler);

    }
}
