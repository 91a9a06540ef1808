/*
 * Repository for AbstractBrand entities that gives the generic Repository base the AbstractBrands
 * set of the DbContext obtained from the provider.
 */
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

/// <summary>
/// Brands and sub-brands through their common table.
/// </summary>
public class AbstractBrandEfRepository : Repository<AbstractBrand>, IAbstractBrandRepository
{
    /// <summary>
    /// The set is passed as a delegate, so it is read from the provider's current context when the
    /// base calls it. A null set raises an exception that names it.
    /// </summary>
    public AbstractBrandEfRepository(IDbContextProvider<BrandAndDesignDbContext> contextProvider,
                                     ILogger<Repository<AbstractBrand>> logger)
        : base(contextProvider, () => contextProvider.GetDbContext().AbstractBrands ?? throw new Exception("DbSet AbstractBrands was null"), logger)
    {
    }
}
