/*
 * Its Up and Down steps are empty, so the versions mapped to it change nothing in the schema.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.Ef6Persistence.Migration.SchemaMigrations
{
   class SchemaMigrationDummy : ColibriSchemaMigrationBase
   {
      public override void Up()
      {
      }

      public override void Down()
      {
      }
   }
}
