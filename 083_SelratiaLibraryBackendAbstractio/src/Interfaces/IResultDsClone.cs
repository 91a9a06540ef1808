namespace Selratia.Library.Backend.Abstractions.Interfaces;

/// <summary>
/// Interface for cloning sample results (measurements) without their parent sample.
/// </summary>
public interface IResultDsClone
{
    /// <summary>
    /// Clones the given results and returns a stringified version of the xml.
    /// </summary>
    string CloneResults(List<Guid> resultOids, string clipboardKey, OverrideFatalError resultCopyErrorHandler);
}
