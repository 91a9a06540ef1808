/*
 * Public view of a session: its id, principal, application model and window controllers, plus
 * flags for caching and application model transitions. GetRemoteController may return null, and
 * ContainerAfterAppModelTransition refers to the container that follows a transition.
 */
using System.Security.Principal;
using ObriLin.Core;
using ObriLin.Web.Events;

namespace ObriLin.Web.Session
{
    public interface ISessionContainer
    {
        bool ApplicationModelTransitionTriggered { get; set; }

        ISessionContainer ContainerAfterAppModelTransition { get; set; }

        string SessionId { get; }

        IPrincipal SessionPrincipal { get; }

        bool BlockFromCaching { get; set; }

        RamphastosApplicationModel ApplicationModel { get; }

        IRemoteController GetDefaultWindowController(IRamphastosViewClient viewClient = null);

        IRemoteController? GetRemoteController(string windowId = null);


        event OpenViewRequestedEventHandler OpenViewRequested;

        void CancelCommandExecution();
    }
}
