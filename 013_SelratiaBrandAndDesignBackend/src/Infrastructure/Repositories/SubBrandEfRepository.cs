/*
 * EF repository for SubBrand that adds a lookup of the sub-brands whose ParentBrandOid equals a
 * given id.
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

public class SubBrandEfRepository : Repository<SubBrand>, ISubBrandRepository
{
    public SubBrandEfRepository(IDbContextProvider<BrandAndDesignDbContext> contextProvider,
        ILogger<Repository<SubBrand>> logger) : base(contextProvider,
        () => contextProvider.GetDbContext().SubBrands ?? throw new Exception("DbSet SubBrands was null"), logger)
    {
    }

    public List<SubBrand> GetSubBrandsByParentOid(Guid oid)
    {
        // ToList runs the query immediately, so callers receive a materialized list, which is
        // empty when no sub-brand has that parent.
        var subBrands = DbSet().Where(subBrand => subBrand.ParentBrandOid == oid).ToList();
        return subBrands;
    }
}
