/*
 * Exposes the current UTC time through an interface property.
 */
namespace Selratia.ImportExportTools.Abstractions.Interfaces;

public interface IImportExportDateTimeProvider
{
    DateTime UtcNow { get; }
}
