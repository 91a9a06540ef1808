namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Provider for paths needed for <see cref="ICodeDomToXmlReportConverter"/>.
/// </summary>
public interface ICodeDomToXmlReportConverterPathProvider
{
    /// <summary>
    /// Gets the path to the executable directory.
    /// </summary>
    /// <returns>The path to the executable directory.</returns>
    string GetExecutableDirectory();

    /// <summary>
    /// Gets the path to the directory where temporary files can be stored.
    /// </summary>
    /// <returns>The path to the temp directory.</returns>
    string GetTempFileDirectory();
}
