/*
 * Adds, inside the assembly only, the ability to change a controller's session id.
 */
namespace ObriLin.Web
{
    internal interface IRemoteControllerInternal : IRemoteController
    {
        void UpdateSessionId(string newId);
    }
}
