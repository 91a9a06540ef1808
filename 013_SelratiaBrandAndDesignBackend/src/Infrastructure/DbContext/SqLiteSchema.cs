using Microsoft.EntityFrameworkCore;
namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

/// <summary>
/// Gives a SQLite database the schema that the migrations build on SQL Server (the migrations only
/// run there): the tables of the model, the BrandModificationDate table the brand repository writes
/// with raw SQL, and the SubBrandAndParent and UniversalSearch views in SQLite's dialect. Done once per
/// database file and process; a database that already has the tables is left as it is.
/// </summary>
public static class SqLiteSchema
{
    private static readonly HashSet<string> Prepared = new();
    private static readonly object Lock = new();

    private const string SupportSql = @"
CREATE TABLE IF NOT EXISTS [BrandModificationDate]
(
    [BrandOid] TEXT NULL,
    [ModifiedAt] TEXT NOT NULL DEFAULT (datetime('now'))
);
CREATE INDEX IF NOT EXISTS [IX_BrandModificationDate_BrandOid] ON [BrandModificationDate] ([BrandOid]);

CREATE VIEW IF NOT EXISTS [SubBrandAndParent] AS
    SELECT
        sb.Oid,
        sb.Id,
        sb.Name,
        sb.Description,
        sb.Status,
        sb.CreatedAt,
        (SELECT bmd.ModifiedAt FROM [BrandModificationDate] bmd WHERE bmd.BrandOid = IFNULL(sb.ParentBrandOid, sb.Oid) LIMIT 1) AS ModifiedAt,
        IFNULL(b.FolderOid, sb.FolderOid) AS FolderOid,
        IFNULL(sb.ParentBrandOid, sb.Oid) AS ParentBrandOid,
        sb.Discriminator,
        sb.PropertyData
    FROM [AbstractBrands] sb LEFT JOIN [AbstractBrands] b ON sb.ParentBrandOid = b.Oid;

CREATE VIEW IF NOT EXISTS [UniversalSearch] AS
    SELECT Oid, Id, Name, Description, Status, CreatedAt, ModifiedAt, FolderOid, ParentBrandOid, Discriminator, PropertyData
    FROM [SubBrandAndParent]
    UNION ALL
    SELECT
        s.Oid,
        s.Id,
        s.Name,
        s.Description,
        s.Status,
        s.CreatedAt,
        (SELECT sbb.ModifiedAt FROM [SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid LIMIT 1) AS ModifiedAt,
        (SELECT sbb.FolderOid FROM [SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid LIMIT 1) AS FolderOid,
        (SELECT sbb.ParentBrandOid FROM [SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid LIMIT 1) AS ParentBrandOid,
        'BrandItem' AS Discriminator,
        s.PropertyData
    FROM [BrandItems] s;
";

    public static void EnsureCreated(BrandAndDesignDbContext dbContext)
    {
        var connectionString = dbContext.Database.GetDbConnection().ConnectionString;
        lock (Lock)
        {
            if (Prepared.Contains(connectionString)) return;
            dbContext.Database.EnsureCreated();
            dbContext.Database.ExecuteSqlRaw(SupportSql);
            Prepared.Add(connectionString);
        }
    }
}
