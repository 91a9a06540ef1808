namespace Selratia.ColorHub.Abstractions.Controller;

/// <summary>
/// Swagger document names (ApiExplorer group names) the ColorHub controllers are listed under.
/// </summary>
public static class ControllerGroups
{
    public const string PrivatePush = "privatePush";
    public const string ConnectorApi = "connectorApi";
}
