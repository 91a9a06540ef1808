/*
 * A DbMigration whose Up and Down are empty. DropCreateTables only queues a DropTable operation
 * for each name, in list order, and creates nothing.
 */
using System.Collections.Generic;
using System.Data.Entity.Migrations;

namespace Selratia.Persistence.Ef6Persistence.Context
{
    public class DropCreateTableMigration : DbMigration
    {
        public void DropCreateTables(IList<string> tables)
        {
            foreach (var table in tables)
                DropTable(table);
        }

        public override void Up()
        {
        }

        public override void Down()
        {
        }
    }
}
