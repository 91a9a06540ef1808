/*
 * Tracks remote saves: a save starts with a label and completes with a status, each tagged by a
 * MonitorStates value.
 */
namespace Selratia.Persistence.WebApiPersistence.Client
{
    public interface IMonitor
    {
        void StartSave(MonitorStates monitorToken, string label);
        void RemoteSaveCompleted(MonitorStates monitorToken, bool status);
    }

    public enum MonitorStates
    {
        Success,
        Fail,
        Running
    }
}
