namespace Selratia.Services.Interfaces;

/// <summary>
/// Represents a provider for checking connection default configurations.
/// </summary>
public interface ICheckConnectionDefaultConfigurationProvider
{
    /// <summary>
    /// Gets the default connect timeout.
    /// </summary>
    int? DefaultConnectTimeout { get; }
}
