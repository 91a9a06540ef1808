using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces
{
    /// <summary>
    /// Returns a database context of type T, so callers depend on this contract rather than
    /// building the context themselves.
    /// </summary>
    public interface IDbContextProvider<T> where T : Microsoft.EntityFrameworkCore.DbContext
    {
        /// <summary>
        /// Retrieves the specific implementation of the database context.
        /// </summary>
        /// <returns>An instance of the database context.</returns>
        T GetDbContext();
    }
}
