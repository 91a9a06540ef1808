/*
 * Reports the database kind and asynchronously creates a new BrandAndDesignDbContext for the
 * caller.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;

public interface IShortLivingDbContextProvider
{
    public DatabaseTypeEnum GetDatabaseType();
    public Task<BrandAndDesignDbContext> CreateNewDbContextAsync();
}
