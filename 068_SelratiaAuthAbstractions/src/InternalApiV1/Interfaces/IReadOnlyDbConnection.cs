/*
 * Read-only view of a database connection: its connection string and schema name.
 */
namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface IReadOnlyDbConnection
    {
        string ConnectionString { get; }
        string Schema { get; }
    }
}
