using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Selratia.Persistence.Ef6Persistence.Interfaces  {

    /// <summary>
    /// Interface definition of Ef6 DbContext.
    /// </summary>
    public partial interface IEf6DbContext {
        /// <summary>
        /// Context configuration.
        /// </summary>
        DbContextConfiguration Configuration { get; }
        
        /// <summary>
        /// Get database entity entry.
        /// </summary>
        /// <param name="entity">Model entity.</param>
        /// <returns>Database entity entry.</returns>
        DbEntityEntry Entry(object entity);
        
        /// <summary>
        /// Database of the context.
        /// </summary>
        Database Database { get; }
    }
}
