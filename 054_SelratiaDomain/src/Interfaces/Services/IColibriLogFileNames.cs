namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Gets files names of Colibri logs.
/// </summary>
public interface IColibriLogFileNames
{
    /// <summary>
    /// Gets the log file name of the Colibri Application framework log.
    /// </summary>
    string Application { get; }
}
