/*
 * Builds a SessionContainer for a session id and principal, runs it with the application model,
 * then stores the given default controller; a null or non-internal controller leaves that slot
 * null for later creation.
 */
using System.Security.Principal;

using ObriLin.Core;

namespace ObriLin.Web.Session
{
    public class SessionContainerFactory
    {
        public static ISessionContainer Create(RamphastosApplicationModel applicationModel, string sessionId, IPrincipal principal, IRemoteController defaultWindowModelController = null)
        {
            var container = new SessionContainer(sessionId, principal);
            
            container.Run(applicationModel, null);

            container.DefaultWindowController = defaultWindowModelController as IRemoteControllerInternal;

            return container;
        }
    }
}
