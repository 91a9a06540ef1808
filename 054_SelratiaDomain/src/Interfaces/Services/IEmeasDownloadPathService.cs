namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Absolute download path of the e-measurement client application
/// </summary>
public interface IEmeasDownloadPathService
{
    /// <summary>
    /// Returns the full download path of the measurement application.
    /// </summary>
    Task<string> MeasurementApplicationDownloadFullPathAsync(CancellationToken ct = default);
}
