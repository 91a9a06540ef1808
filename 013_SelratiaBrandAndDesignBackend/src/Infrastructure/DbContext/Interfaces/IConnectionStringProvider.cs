/*
 * Reports the database kind and asynchronously resolves the Selratia and Brand and Design
 * connection strings for a given platform id.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;

public interface IConnectionStringProvider
{
    DatabaseTypeEnum DatabaseType();
    Task<string> GetSelratiaConnectionStringAsync(string platformId);
    Task<string> GetBrandAndDesignConnectionStringAsync(string platformId);
}
