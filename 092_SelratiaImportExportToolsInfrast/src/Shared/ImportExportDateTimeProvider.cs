/*
 * Exposes the system clock's current UTC time through the IImportExportDateTimeProvider interface.
 */
using Selratia.ImportExportTools.Abstractions.Interfaces;

namespace Selratia.ImportExportTools.Infrastructure.Shared
{
    public class ImportExportDateTimeProvider : IImportExportDateTimeProvider
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
