/*
 * Stores, loads, counts and stops sessions by id; by default, StopSession runs the application
 * stop logic and cancels running commands.
 */
namespace ObriLin.Web.Session.SessionProviders
{
    internal interface ISessionProvider
    {
        bool SessionExists(string sessionId);

        ISessionContainer LoadSession(string sessionId);

        void CacheSession(string sessionId, ISessionContainer container);

        void DeleteAllSessions();

        void StopSession(string sessionId, bool executeApplicationStopLogic = true, bool cancelCommandExecution = true);


        int NumSessions();
    }
}
