namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Needed for <code>CultureInfoService</code>
/// </summary>
public interface ICultureInfoPathBuilderService
{
    /// <summary>
    /// Builds an absolute file name from a path, a file name and an extension.
    /// </summary>
    string ComposeAbsoluteFileName(string path, string fileName, string extension);
}
