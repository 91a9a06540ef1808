/*
 * Implements IMonitor with two save notifications that return at once without using their
 * arguments.
 */
namespace Selratia.Persistence.WebApiPersistence.Client
{
    public class Monitor : IMonitor
    {
        public void StartSave(MonitorStates monitorToken, string label)
        {
        }

        public void RemoteSaveCompleted(MonitorStates monitorToken, bool status)
        {
        }
    }
}
