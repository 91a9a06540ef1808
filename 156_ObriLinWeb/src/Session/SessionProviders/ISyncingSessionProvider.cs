/*
 * A session provider that also publishes view model changes, identified by session id and view
 * model path, and raises them as events.
 */
namespace ObriLin.Web.Session.SessionProviders
{
    public delegate void SessionChangedEventHandler(SessionSyncParameters e);

    internal interface ISyncingSessionProvider : ISessionProvider
    {
        event SessionChangedEventHandler ViewModelChanged;

        void PublishViewModelChanged(string sessionId, string viewModelBelvanoPath);
    }
}
