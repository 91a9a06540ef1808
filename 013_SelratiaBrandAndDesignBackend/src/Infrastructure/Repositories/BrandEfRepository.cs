/*
 * Stores Brand entities, looks them up by folder, and keeps a per-brand modification timestamp in
 * a separate table through raw SQL. Both captured providers call into the same IDbContextProvider
 * each time they are used, so every command uses the context and database type that provider
 * reports at that moment. Create runs the inherited insert and then adds the timestamp row, and
 * UpdateModificationDate later moves that row forward. The static builders produce the text for
 * either SQLite or the schema-qualified server tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

// ReSharper disable InterpolatedStringExpressionIsNotIFormattable
namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class BrandEfRepository : Repository<Brand>, IBrandRepository
{
    private readonly Func<DatabaseTypeEnum> databaseTypeEnumProvider;
    private readonly Func<BrandAndDesignDbContext> databaseContextProvider;

    /// <summary>
    /// The DbSet lambda given to the base throws only when it is invoked while Brands is null, so a
    /// misconfigured context fails at the first data access, not during construction.
    /// </summary>
    public BrandEfRepository(IDbContextProvider<BrandAndDesignDbContext> contextProvider, ILogger<Repository<Brand>> logger)
        : base(contextProvider,
               () => contextProvider.GetDbContext().Brands ?? throw new Exception("DbSet Brands was null"),
               logger)
    {
        this.databaseTypeEnumProvider = () => contextProvider.DatabaseType();
        this.databaseContextProvider = contextProvider.GetDbContext;
    }

    public IEnumerable<Brand> GetBrandsByFolderOid(Guid folderOid)
    {
        // Deferred: the folder filter runs only when the caller enumerates the result.
        return this.DbSet().Where(brand => brand.FolderOid == folderOid);
    }

    public IEnumerable<Brand> GetBrandsByFolderOid(IList<Guid> folderOid)
    {
        // Matches brands whose FolderOid appears anywhere in the list, and an empty list yields no
        // brands. The list is read only when the result is enumerated, so changes made to it
        // before then affect the outcome.
        return this.DbSet().Where(brand => folderOid.Contains(brand.FolderOid));
    }

    public override void Create(Brand entity)
    {
        base.Create(entity);
        // The timestamp row is keyed by entity.Oid and is written at once by
        // ExecuteSqlInterpolated, which does not wait for SaveChanges.
        this.InsertModificationDate(entity.Oid);
    }

    private void InsertModificationDate(Guid brandOid)
    {
        var query = InsertBrandModificationDateQuery(this.databaseTypeEnumProvider(), brandOid);
        // ExecuteSqlInterpolated sends the brand Oid as a database parameter in place of the {0}
        // slot.
        this.databaseContextProvider().Database.ExecuteSqlInterpolated(query);
    }

    public void UpdateModificationDate(Guid brandOid)
    {
        var query = UpdateBrandModificationDateQuery(this.databaseTypeEnumProvider(), brandOid);
        var ctx = this.databaseContextProvider();
        // The timeout is set on this context instance, so it stays in effect for later commands
        // issued through that same instance.
        ctx.Database.SetCommandTimeout(Constants.DefaultSqlExecutionTimeout);
        ctx.Database.ExecuteSqlInterpolated(query);
    }

    public DateTime GetModificationDate(Guid brandOid)
    {
        // Takes ModifiedAt from the first UniversalSearches row whose ParentBrandOid or own Oid
        // equals the brand. A null DbSet, no matching row or a null ModifiedAt all end in the
        // exception below.
        var modificationDate = this.databaseContextProvider().UniversalSearches?.FirstOrDefault(i => i.ParentBrandOid == brandOid || i.Oid == brandOid)?.ModifiedAt;
        if (modificationDate == null)
        {
            throw new Exception($"Modification date note found for brand '{brandOid}'.");
        }

        return modificationDate.Value;
    }

    public static FormattableString GetBrandModificationDateQuery(DatabaseTypeEnum databaseTypeEnum, string brandOid)
    {
        var q = new Queue<string>();
        // SQLite gets the bare table name, and every other database type gets the name qualified
        // with BdSchema.
        var selectQuery = databaseTypeEnum == DatabaseTypeEnum.SqLite ? $"SELECT [{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}] FROM [{Constants.BrandModificationDateTableName}] WHERE "
                              : $"SELECT [{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}] FROM [{Constants.BdSchema}].[{Constants.BrandModificationDateTableName}] WHERE ";

        q.Enqueue(selectQuery);
        // The doubled braces in the interpolated string leave a literal "{0}" placeholder, unquoted,
        // so the brand Oid is later bound directly as a parameter value.
        q.Enqueue($"[{Constants.BrandOidColumnNameOnBrandModificationDateTable}] = {{{0}}} ");
        var str = string.Concat(q);
        var result = FormattableStringFactory.Create(str, brandOid);
        return result;
    }

    public static FormattableString UpdateBrandModificationDateQuery(DatabaseTypeEnum databaseTypeEnum, Guid brandOid)
    {
        var q = new Queue<string>();
        var selectQuery = databaseTypeEnum == DatabaseTypeEnum.SqLite
                              ? $"UPDATE [{Constants.BrandModificationDateTableName}] SET [{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}] = datetime('now', 'utc') WHERE "
                              : $"UPDATE [{Constants.BdSchema}].[{Constants.BrandModificationDateTableName}] SET [{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}] = SYSUTCDATETIME() WHERE ";

        q.Enqueue(selectQuery);
        q.Enqueue($"[{Constants.BrandOidColumnNameOnBrandModificationDateTable}] = {{{0}}} AND ");
        // This extra condition means the row is stamped only if its stored time is earlier than
        // the current UTC time. A row already holding a later time is left unchanged.
        var timeQuery = databaseTypeEnum == DatabaseTypeEnum.SqLite
                            ? $"[{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}] < datetime('now', 'utc') "
                            : $"[{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}] < SYSUTCDATETIME() ";
        q.Enqueue(timeQuery);
        var str = string.Concat(q);
        var result = FormattableStringFactory.Create(str, brandOid);
        return result;
    }

    public static FormattableString InsertBrandModificationDateQuery(DatabaseTypeEnum databaseTypeEnum, Guid brandOid)
    {
        var q = new Queue<string>();
        var selectQuery = databaseTypeEnum == DatabaseTypeEnum.SqLite ? $"INSERT INTO [{Constants.BrandModificationDateTableName}] ([{Constants.BrandOidColumnNameOnBrandModificationDateTable}], [{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}]) "
                              : $"INSERT INTO [{Constants.BdSchema}].[{Constants.BrandModificationDateTableName}] ([{Constants.BrandOidColumnNameOnBrandModificationDateTable}], [{Constants.ModifiedAtColumnNameOnBrandModificationDateTable}]) ";

        q.Enqueue(selectQuery);
        // This is a plain string, not an interpolated one, so its {0} is already literal and
        // becomes the parameter slot for brandOid.
        var timeQuery = databaseTypeEnum == DatabaseTypeEnum.SqLite
                            ? "VALUES ({0}, datetime('now', 'utc')) "
                            : "VALUES ({0}, SYSUTCDATETIME()) ";
        q.Enqueue(timeQuery);
        var str = string.Concat(q);
        var result = FormattableStringFactory.Create(str, brandOid);
        return result;
    }

    /// <summary>
    /// Explicit interface implementation that passes the page size, page number and predicate to
    /// FilterPaged on this class.
    /// </summary>
    IEnumerable<Brand> IRepository<Brand>.FilterPaged(in int filterPageSize, in int filterPageNumber, Func<Brand, bool> func) => this.FilterPaged(in filterPageSize, in filterPageNumber, func);
}
