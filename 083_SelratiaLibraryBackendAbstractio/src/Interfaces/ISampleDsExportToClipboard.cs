namespace Selratia.Library.Backend.Abstractions.Interfaces;

/// <summary>
/// Interface for copying one or more samples to the clipboard.
/// </summary>
public interface ISampleDsExportToClipboard
{
    /// <summary>
    /// Copies the given samples and returns the clipboard text; problems go to the message
    /// callback.
    /// </summary>
    string Copy(List<Guid> oids, OverrideErrorOrWarning overrideErrorOrWarning);
}
