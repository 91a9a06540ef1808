namespace Selratia.Domain.Constants;

/// <summary>
/// Clipboard command kinds, with Unknown as the zero default.
/// </summary>
public enum ClipboardCommandType
{
    Unknown = 0,
    Copy = 1,
    Cut = 2,
    ExportToClipboard = 3,
    Import = 4,
}
