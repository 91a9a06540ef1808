/*
 * Maps the brand and design entities for Entity Framework Core. It exposes a set for each of seven
 * entity types and, while the model is built, applies the schema from Constants.BdSchema before
 * running the per-area setup methods in a fixed order. The image entity's key and column lengths
 * are configured in this part of the class.
 */
using Selratia.BrandAndDesign.Backend.Domain;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

public partial class BrandAndDesignDbContext: Microsoft.EntityFrameworkCore.DbContext
{
    /// <summary>
    /// Each property calls Set&lt;T&gt;() on every access, so it returns the context's own set for
    /// that type instead of holding a separate field.
    /// </summary>
    public DbSet<SubBrand> SubBrands => this.Set<SubBrand>();
    public DbSet<Brand> Brands => this.Set<Brand>();
    public DbSet<AbstractBrand> AbstractBrands => this.Set<AbstractBrand>();
    public DbSet<BrandItem> BrandItems => this.Set<BrandItem>();
    public DbSet<BrandItemImage> BrandItemImages => this.Set<BrandItemImage>();
    public DbSet<StandardPoints> StandardPoints => this.Set<StandardPoints>();
    public DbSet<UniversalSearch> UniversalSearches => this.Set<UniversalSearch>();
    /// <summary>
    /// Static, so one console logger factory is created per process and shared by every context
    /// instance.
    /// </summary>
    public static readonly ILoggerFactory MyLoggerFactory = LoggerFactory.Create(builder =>
        builder.AddConsole());

    public BrandAndDesignDbContext(DbContextOptions<BrandAndDesignDbContext> options) : base(options)
    {
        
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        base.OnConfiguring(optionsBuilder);

    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // This runs before the setup calls so that every table not given its own schema lands in
        // the BdSchema schema.
        modelBuilder.HasDefaultSchema(Constants.BdSchema);
        SetupBrands(modelBuilder);
        SetupBrandItems(modelBuilder);
        SetupBrandItemImages(modelBuilder);
        SetupUniversalSearch(modelBuilder);
        SetupStandardPoints(modelBuilder);
        base.OnModelCreating(modelBuilder);
    }

    private static void SetupBrandItemImages(ModelBuilder modelBuilder)
    {
        // Oid is the primary key and is capped at 100 characters; BrandItemOid below is given the
        // same 100-character limit.
        modelBuilder.Entity<BrandItemImage>().HasKey(x => x.Oid);
        modelBuilder.Entity<BrandItemImage>().Property( x=>x.Oid).HasMaxLength(100);
        modelBuilder.Entity<BrandItemImage>().Property( x=>x.Name).HasMaxLength(255);
        modelBuilder.Entity<BrandItemImage>().Property( x=>x.BrandItemOid).HasMaxLength(100);
    }
}
