/*
 * Base for schema migrations that prefixes script names with "SchemaMigrations.". Because this
 * method hides the base one, calls through a ColibriMigrationBase reference skip the prefix.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.Ef6Persistence.Interfaces;

namespace Selratia.Persistence.Ef6Persistence.Migration;

internal abstract class ColibriSchemaMigrationBase : ColibriMigrationBase, IColibriSchemaMigration
{
    protected void ExecuteSqlScript(IEf6DbContext ctx, string scriptFilename)
    {
        scriptFilename = "SchemaMigrations." + scriptFilename;
        base.ExecuteSqlScript(ctx, scriptFilename);
    }
}
