/*
 * Generic EF Core repository base. Adds, updates and removals are only staged on the context that
 * contextProvider supplies; nothing here calls SaveChanges, so they are written only when that
 * same context is saved elsewhere, for example by UnitOfWork.Complete. Reads run against the set
 * returned by the DbSet delegate, and listing and paging sort by CreatedAt so that page order
 * stays stable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public abstract class Repository<TEntity>(
    IDbContextProvider<BrandAndDesignDbContext> contextProvider,
    Func<DbSet<TEntity>> dbSet,
    ILogger<Repository<TEntity>> logger) : IRepository<TEntity> where TEntity : class, IEntity
{
    /// <summary>
    /// The delegate is called on every operation, so each call uses whichever context the provider
    /// returns at that moment rather than a set captured at construction.
    /// </summary>
    protected readonly Func<DbSet<TEntity>> DbSet = dbSet;
    protected readonly ILogger<Repository<TEntity>> Logger = logger;

    public virtual void Create(TEntity entity)
    {
        DbSet().Add(entity);
    }

    public void CreateAll(IEnumerable<TEntity> entities)
    {
        DbSet().AddRange(entities);
    }

    public void Delete(TEntity entity)
    {
        // Find looks up Oid among tracked entities first and then in the database. A missing row
        // throws EntityNotFoundException before anything is removed.
        if (DbSet().Find(entity.Oid) == null)
        {
            throw new EntityNotFoundException(entity.Oid);
        }

        DbSet().Remove(entity);
    }
    
    public void Delete(Guid id)
    {
        TEntity? existingEntity = DbSet().FirstOrDefault(e => e.Oid == id);
        if (existingEntity == null)
        {
            throw new EntityNotFoundException(id);
        }

        DbSet().Remove(existingEntity);
    }

    public void Update(TEntity entity)
    {
        contextProvider.GetDbContext().Update(entity);
    }
    
    public void UpdateAll(IEnumerable<TEntity> entities)
    {
        foreach (TEntity entity in entities)
        {
            contextProvider.GetDbContext().Update(entity);            
        }
    }

    public TEntity? GetByOid(Guid oid)
    {
        return DbSet().FirstOrDefault(e => e.Oid == oid);
    }
    
    public IEnumerable<TEntity> GetByOids(IList<Guid> oid)
    {
        return DbSet().Where(e => oid.Contains(e.Oid));
    }

    public IEnumerable<TEntity> All()
    {
        return DbSet().OrderBy(x => x.CreatedAt);
    }

    public IEnumerable<TEntity> AllPaged(int pageSize, int pageNumber)
    {
        // pageNumber counts from 1. For example, pageSize 20 with pageNumber 3 skips 40 rows and
        // takes the next 20.
        return DbSet().OrderBy(x => x.CreatedAt).Skip((pageNumber - 1) * pageSize).Take(pageSize);
    }

    public IEnumerable<TEntity> Filter(Func<TEntity, bool> predicate)
    {
        // predicate is a Func rather than an Expression, so this Where is applied in memory to the
        // rows of the ordered query instead of being translated to SQL.
        return DbSet().OrderBy(x => x.CreatedAt).Where(predicate);
    }

    public IEnumerable<TEntity> FilterPaged(in int pageSize, in int pageNumber, Func<TEntity, bool> predicate)
    {
        int pageNumberSanitized = SanitizePageNumber(pageNumber);
        int pageSizeSanitized = SanitizePageSize(pageSize);
        return DbSet().Where(predicate).OrderBy(x => x.CreatedAt)
            .Skip((pageNumberSanitized - 1) * pageSizeSanitized).Take(pageSizeSanitized);
    }

    internal static int SanitizePageNumber(int pageNumber)
    {
        // Zero and negative values become 1, so FilterPaged never computes a negative skip count.
        return pageNumber is >= 1 ? pageNumber : 1;
    }

    internal static int SanitizePageSize(int pageSize)
    {
        return pageSize is >= 1 ? pageSize : 1;
    }
}
