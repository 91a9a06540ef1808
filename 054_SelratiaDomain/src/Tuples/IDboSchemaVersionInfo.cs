/*
 * Reports a database schema version as an integer through one method.
 */
namespace Selratia.Domain.Tuples;

public interface IDboSchemaVersionInfo
{
    int GetVersion();
}
