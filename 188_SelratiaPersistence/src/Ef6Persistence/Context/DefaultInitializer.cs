/*
 * InitializeDatabase does nothing, so using this initializer means no database is ever checked,
 * created or dropped.
 */
using Selratia.Domain.Constants;
using Microsoft.Data.SqlClient;
using System.Data.Entity;
using System.Data.Entity.Migrations;

namespace Selratia.Persistence.Ef6Persistence.Context
{
    public class DefaultInitializer : IDatabaseInitializer<ColibriDbContext>
    {
        public void InitializeDatabase(ColibriDbContext context)
        {
        }

    }
}
