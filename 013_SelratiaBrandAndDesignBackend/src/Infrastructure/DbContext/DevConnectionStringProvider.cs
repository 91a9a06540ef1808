/*
 * Hands back the two connection strings and the database type given to its constructor, ignoring
 * the platform. Every platform therefore gets the same databases. This is also the only provider
 * shown here that can report SQLite.
 */
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext
{
    public class DevConnectionStringProvider : IConnectionStringProvider
    {
        private readonly string brandAndDesignDb;

        private readonly string selratiaDb;

        private readonly DatabaseTypeEnum databaseTypeEnum;
        

        public DevConnectionStringProvider(string brandAndDesignDb, string selratiaDb, DatabaseTypeEnum databaseTypeEnum)
        {
            this.brandAndDesignDb = brandAndDesignDb;
            this.selratiaDb = selratiaDb;
            this.databaseTypeEnum = databaseTypeEnum;
        }
        
        public DatabaseTypeEnum DatabaseType()
        {
           return databaseTypeEnum;
        }

        /// <summary>
        /// The platformId argument is ignored; the result is an already completed task holding the
        /// constructor value.
        /// </summary>
        public Task<string> GetSelratiaConnectionStringAsync(string platformId)
        {
            return Task.FromResult(this.selratiaDb);
        }

        public Task<string> GetBrandAndDesignConnectionStringAsync(string platformId)
        {
            return Task.FromResult(this.brandAndDesignDb);
        }
    }
}
