/*
 * Database upkeep: an asynchronous index rebuild and a repair of null JSON property data, plus
 * synchronous schema queries that list tables, columns, column types, virtual columns and their
 * indices.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IMaintenanceRepository
{
    public Task RebuildIndexAsync(CancellationToken ct);
    public Task FixNullJsonPropertyDataAsync(CancellationToken ct);

    public List<string> GetAllTableNames();
    public List<string> GetColumnNames(string notFullTableName);
    public List<string> GetVirtualColumnIndices(string notFullTableName);
    public List<string> GetVirtualColumnNames(string notFullTableName);
    public Dictionary<string, string> GetColumnNamesAndTypes(string notFullTableName);
}
