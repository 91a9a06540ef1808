/*
 * Passing null as the initializer turns off EF6 database initialization for every ColibriDbContext
 * in the process, so first use never creates the database.
 */
using System.Data.Entity;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.Ef6Persistence.Context;

namespace Selratia.Persistence.Ef6Persistence.Context
{
    public class ColibriDbContextService : IColibriDbContextService
    {

        public void DisableAutomaticColibriDbCreation()
        {
            Database.SetInitializer<ColibriDbContext>(null);
        }


    }
}
