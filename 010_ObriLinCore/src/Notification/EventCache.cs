using ObriLin.Core.AccessCache;
using System.ComponentModel;

namespace ObriLin.Core.Notification;

/// <summary>
/// This class is used to cache objects that need to be processed after a <see cref="IProcessorV2"/> has been called.
/// Using this class prevents an endless recurring loop of (for example) a syncing method always triggering itself agian
/// that would otherwise occur using sync-all.
/// </summary>
internal class EventCache
{
    public PropertyChangedEventArgs PropertyChangedEventArgs;
    public object Sender;
    public bool IsChildProperty;
    public ObriLin.Core.Sync.IConnectionInfo ConnectionInfo;
    public ObriLin.Core.Sync.ISyncDataFromClient OriginalData;
    public object NewValue;

    private EventCache() { }

    internal static EventCache CreateEventCacheObject(string originalRamphastosPath, object sender, PropertyChangedEventArgs eventArgs, ObriLin.Core.Sync.ISyncDataFromClient data, ObriLin.Core.Sync.IConnectionInfo connectionInfo, object newValue = null)
    {
        // Advanced args are routed to the overload that reads the sender from the args, so the
        // sender and newValue passed here are ignored.
        if (eventArgs is AdvancedPropertyChangedEventArgs args)
            return CreateEventCacheObject(originalRamphastosPath, args, data, connectionInfo);

        return new EventCache
        {
            PropertyChangedEventArgs = eventArgs,
            Sender = sender,
            IsChildProperty = false,
            ConnectionInfo = connectionInfo,
            OriginalData = data,
            NewValue = newValue
        };
    }

    internal static EventCache CreateEventCacheObject(string originalRamphastosPath, AdvancedPropertyChangedEventArgs eventArgs, ObriLin.Core.Sync.ISyncDataFromClient data, ObriLin.Core.Sync.IConnectionInfo connectionInfo)
    {
        var retVal = new EventCache
        {
            PropertyChangedEventArgs = eventArgs,
            Sender = eventArgs.Sender,
            IsChildProperty = false,
            ConnectionInfo = connectionInfo,
            OriginalData = data
        };

        // Only a view model can be matched against the incoming client path, so for any other
        // sender the connection is dropped.
        if (eventArgs.Sender is not RamphastosViewModel viewModel)
        {
            retVal.ConnectionInfo = null;
            return retVal;
        }

        // The connection is kept only when the event is the same property at the same path the
        // client sent; any other change, a side effect, is cached without a connection.
        if (data.PropertyName == eventArgs.PropertyName && originalRamphastosPath == viewModel.RamphastosPath)
            return retVal;

        retVal.ConnectionInfo = null;
        return retVal;
    }
}
