namespace Selratia.Library.Backend.Abstractions.Interfaces;

/// <summary>
/// Interface for copying one or more report templates to the clipboard.
/// </summary>
public interface IReportTemplateDsExportToClipboard
{
    /// <summary>
    /// Copies the given report templates and returns the clipboard text; failures go to the fatal
    /// error callback.
    /// </summary>
    string Copy(List<Guid> oids, OverrideFatalError overrideFatalError);
}
