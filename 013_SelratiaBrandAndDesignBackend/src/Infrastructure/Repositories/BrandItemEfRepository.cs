/*
 * Stores BrandItem entities and adds one lookup that returns every item whose BrandOid is in a
 * given list of brand or sub-brand Oids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class BrandItemEfRepository : Repository<BrandItem>, IBrandItemRepository
{
    /// <summary>
    /// The base receives a lambda that throws only if BrandItems is null at the moment it is used.
    /// </summary>
    public BrandItemEfRepository(IDbContextProvider<BrandAndDesignDbContext> contextProvider, ILogger<Repository<BrandItem>> logger)
        : base(contextProvider, () => contextProvider.GetDbContext().BrandItems ?? throw new Exception("DbSet BrandItems was null"), logger)
    {
    }

    public List<BrandItem> GetBrandItemsByBrandOrSubBrandOids(IList<Guid> oids)
    {
        // ToList runs the filter immediately and returns a materialized list, so an empty oids
        // list gives an empty list.
        return this.DbSet().Where(brandItem => oids.Contains(brandItem.BrandOid)).ToList();
    }

    /// <summary>
    /// Explicit interface member that forwards its arguments unchanged to FilterPaged on this
    /// class.
    /// </summary>
    IEnumerable<BrandItem> IRepository<BrandItem>.FilterPaged(in int filterPageSize,
                                                               in int filterPageNumber,
                                                               Func<BrandItem, bool> func) => this.FilterPaged(in filterPageSize, in filterPageNumber, func);
}
