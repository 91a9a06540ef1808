using ObriLin.Core;
using ObriLin.Web.Events;
using ObriLin.Web.Session;

namespace ObriLin.Web
{
    internal interface IBelvanoEventRegistrationLiveCycle
    {
        BelvanoApplicationModel.ApplicationModelTransitionRequestHandler RegisterForApplicationModelTransition(ISessionContainer sessionContainer);

        void UnregisterForApplicationModelTransition(ISessionContainer sessionContainer, BelvanoApplicationModel.ApplicationModelTransitionRequestHandler transitionRequestHandler);

        BelvanoApplicationModel.AuthenticationRequestHandler RegisterForAuthentication(ISessionContainer sessionContainer);

        void UnregisterForAuthentication(ISessionContainer sessionContainer, BelvanoApplicationModel.AuthenticationRequestHandler authenticationHandler);

        OpenViewRequestedEventHandler RegisterForOpenViewRequested(ISessionContainer sessionContainer);

        void UnregisterForOpenViewRequested(ISessionContainer sessionContainer, OpenViewRequestedEventHandler openViewRequestedEventHandler);

    }
}
