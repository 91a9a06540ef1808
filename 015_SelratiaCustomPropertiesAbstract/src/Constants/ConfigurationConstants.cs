namespace Selratia.CustomProperties.Abstractions.Constants;

/// <summary>
///     Keys to configuration settings
/// </summary>
public static class ConfigurationConstants
{
    /// <summary>
    /// Name of the configuration entry that holds the database setting for custom properties.
    /// </summary>
    public const string DatabaseKey = "CustomPropertyDatabase";
}
