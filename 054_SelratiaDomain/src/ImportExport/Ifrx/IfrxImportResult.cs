/*
 * Holds the outcome of an import as a success flag plus the list of warnings passed in.
 */
namespace Selratia.Domain.ImportExport.Ifrx;

public class IfrxImportResult
{
    public IfrxImportResult(bool success, IList<ColibriWarning> warnings)
    {
        Warnings = warnings;
        Success = success;
    }

    public bool Success { get; }
    public IList<ColibriWarning> Warnings { get; }
}
