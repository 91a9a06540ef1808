/*
 * EF repository for StandardPoints that adds lookups by ImageOid, optionally combined with
 * StandardOid, and bulk removal on top of the shared base. As in the base, removals are only
 * staged on the context until it is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class StandardPointsEfRepository : Repository<StandardPoints>, IStandardPointsRepository
{
    /// <summary>
    /// The lambda reads the StandardPoints set afresh on each use. It throws if the context exposes
    /// that set as null.
    /// </summary>
    public StandardPointsEfRepository(IDbContextProvider<BrandAndDesignDbContext> contextProvider, ILogger<Repository<StandardPoints>> logger) : base(contextProvider, () =>
        contextProvider.GetDbContext().StandardPoints ?? throw new Exception("DbSet StandardPoints was null"), logger)
    {
        
    }
    
    public void DeleteStandardPointsByImageOid(Guid imageOid)
    {
        DbSet<StandardPoints> allImages = DbSet();
        IQueryable<StandardPoints> imageToRemove = allImages.Where(x => x.ImageOid.Equals(imageOid));
        // RemoveRange enumerates the query, which loads the matching rows, and marks each one
        // deleted. If nothing matches, nothing changes.
        allImages.RemoveRange(imageToRemove);
    }
    
    public IEnumerable<StandardPoints> GetByImageOid(Guid imageOid)
    {
        return DbSet().Where(x => x.ImageOid == imageOid);
    }
    
    public IEnumerable<StandardPoints>? GetByImageOidAndStandardOid(Guid imageOid, Guid standardOid)
    {
        return DbSet().Where(x => x.ImageOid == imageOid && x.StandardOid == standardOid);
    }

    public void RemoveRange(List<StandardPoints> imageStandardPoints)
    {
        DbSet().RemoveRange(imageStandardPoints);
    }
}
