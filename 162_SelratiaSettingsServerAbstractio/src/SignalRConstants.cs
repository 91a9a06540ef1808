/*
 * Shared SignalR names: the hub path and the hub method names for clearing the cache and for
 * joining or leaving groups.
 */
namespace Selratia.SettingsServer.Abstractions;

public class SignalRConstants
{
    public const string SignalREndpoint = "/hub";

    public const string ClearCacheCommand = "ClearCacheAsync";
    public const string JoinGroupCommand = "JoinGroupAsync";
    public const string LeaveGroupCommand = "LeaveGroupAsync";
}
