/*
 * Stores BrandItemImage entities and adds nothing beyond the constructor and a FilterPaged
 * forwarder, so every other operation comes from the base Repository class.
 */
using System;
using System.Collections.Generic;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class BrandItemImageEfRepository : Repository<BrandItemImage>, IBrandItemImageRepository
{
    /// <summary>
    /// The DbSet lambda goes through the context provider each time it is invoked. It throws if
    /// BrandItemImages is null, so a missing set surfaces at data access rather than at
    /// construction.
    /// </summary>
    public BrandItemImageEfRepository(IDbContextProvider<BrandAndDesignDbContext> contextProvider,
                                      ILogger<Repository<BrandItemImage>> logger)
        : base(contextProvider, () => contextProvider.GetDbContext().BrandItemImages ?? throw new Exception("DbSet BrandItemImages was null"), logger)
    {
    }

    /// <summary>
    /// Satisfies IRepository&lt;BrandItemImage&gt;.FilterPaged explicitly by passing the same page
    /// size, page number and predicate to FilterPaged on this class.
    /// </summary>
    IEnumerable<BrandItemImage> IRepository<BrandItemImage>.FilterPaged(in int filterPageSize, in int filterPageNumber, Func<BrandItemImage, bool> func) => this.FilterPaged(
                                                                                                                                                                 in filterPageSize,
                                                                                                                                                                 in filterPageNumber,
                                                                                                                                                                 func);
}
