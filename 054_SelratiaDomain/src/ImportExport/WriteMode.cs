/*
 * Write strategies; DeleteAndInsert is 0, so it is the default value.
 */
namespace Selratia.Domain.ImportExport;

public enum WriteMode
{
    DeleteAndInsert,
    InsertOrUpdate,
    Insert,
    DryRun
}
