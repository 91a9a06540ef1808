namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Paths to folder used in Colibri application.
/// </summary>
public interface IColibriPaths
{
    /// <summary>
    /// Gets the path to folder with the primary application configuration.
    /// </summary>
    string ConfigurationPath { get; }

    /// <summary>
    /// Gets the path to folder with the user specific application configuration.
    /// </summary>
    string UserConfigurationPath { get; }

    /// <summary>
    /// Gets the path to folder with the application .NET executables (this assembly is also addressed by this folder).
    /// </summary>
    string? ApplicationPath { get; }
}
