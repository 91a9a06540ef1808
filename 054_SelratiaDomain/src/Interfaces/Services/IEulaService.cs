namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Eula service interface
/// </summary>
public interface IEulaService
{
    /// <summary>
    /// true if user must confirm Eula in order to use the application.
    /// </summary>
    bool IsEulaRequired { get; set; }

    /// <summary>
    /// Simple Eula text
    /// </summary>
    string EulaText { get; set; }

    /// <summary>
    /// Link to true Eula as http link
    /// </summary>
    string EulaHref { get; set; }
}
