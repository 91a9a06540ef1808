using Selratia.BrandAndDesign.Backend.Domain;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

/// <summary>
/// The model: brands and sub-brands share AbstractBrands (discriminator column), brand items, their
/// images and the standard points have a table each, and UniversalSearch is read from the view of the
/// same name. Dictionaries, oid sets and measure points are stored as JSON text (nvarchar(4000) on SQL
/// Server); the custom property queries read PropertyData with JSON_VALUE / json_extract.
/// </summary>
public partial class BrandAndDesignDbContext
{
    private static void SetupBrands(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<AbstractBrand>(b =>
        {
            b.ToTable(Constants.AbstractBrandTableName);
            b.HasKey(x => x.Oid);
            b.Property(x => x.Oid).HasMaxLength(100);
            b.Property(x => x.Id).HasMaxLength(100);
            b.Property(x => x.Name).IsRequired().HasMaxLength(100);
            b.Property(x => x.Description).IsRequired().HasMaxLength(1000);
            b.Property(x => x.Status).IsRequired().HasMaxLength(100);
            b.Property(x => x.CreatedAt);
            AsJson(b.Property(x => x.PropertyData)).IsRequired().HasMaxLength(4000);
            b.HasIndex(x => x.Id);
            b.HasIndex(x => x.Name);
            b.HasDiscriminator<string>("Discriminator")
                .HasValue<Brand>(nameof(Brand))
                .HasValue<SubBrand>(nameof(SubBrand));
            b.Property<string>("Discriminator").HasMaxLength(100);
        });

        modelBuilder.Entity<Brand>(b =>
        {
            b.Property(x => x.FolderOid).HasMaxLength(100);
            // Two brands of one folder may not share a name (IX_AbstractBrands_FolderOid_Name, see UnitOfWork).
            b.HasIndex(x => new { x.FolderOid, x.Name }).IsUnique().HasFilter("[FolderOid] IS NOT NULL");
        });

        modelBuilder.Entity<SubBrand>(b =>
        {
            b.Property(x => x.ParentBrandOid).HasMaxLength(100);
        });
    }

    private static void SetupBrandItems(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<BrandItem>(b =>
        {
            b.ToTable(Constants.BrandItemTableName);
            b.HasKey(x => x.Oid);
            b.Property(x => x.Oid).HasMaxLength(100);
            b.Property(x => x.Id).HasMaxLength(100);
            b.Property(x => x.Name).IsRequired().HasMaxLength(100);
            b.Property(x => x.Description).IsRequired().HasMaxLength(1000);
            b.Property(x => x.Status).IsRequired().HasMaxLength(100);
            b.Property(x => x.BrandOid).HasMaxLength(100);
            b.Property(x => x.CreatedAt);
            AsJson<ISet<Guid>, HashSet<Guid>>(b.Property(x => x.CqJobTemplateOids)).IsRequired().HasMaxLength(4000);
            AsJson(b.Property(x => x.ImageOids)).IsRequired().HasMaxLength(4000);
            AsJson<ISet<Guid>, HashSet<Guid>>(b.Property(x => x.StandardOids)).IsRequired().HasMaxLength(4000);
            AsJson(b.Property(x => x.PropertyData)).IsRequired().HasMaxLength(4000);
            b.HasIndex(x => x.Id);
            b.HasIndex(x => x.Name);
        });
    }

    private static void SetupUniversalSearch(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<UniversalSearch>(b =>
        {
            b.ToView(Constants.UniversalSearchViewName);
            b.HasKey(x => x.Oid);
            AsJson(b.Property(x => x.PropertyData));
        });
    }

    private static void SetupStandardPoints(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<StandardPoints>(b =>
        {
            b.ToTable("StandardPoints");
            b.HasKey(x => x.Oid);
            b.Property(x => x.Oid).HasMaxLength(100);
            b.Property(x => x.StandardOid).HasMaxLength(100);
            b.Property(x => x.ImageOid).HasMaxLength(100);
            b.Property(x => x.BrandItemOid).HasMaxLength(100);
            AsJson<ISet<MeasurePoint>, HashSet<MeasurePoint>>(b.Property(x => x.Points)).IsRequired().HasMaxLength(4000);
            // One set of points per standard on one image of one brand item.
            b.HasIndex(x => new { x.ImageOid, x.BrandItemOid, x.StandardOid }).IsUnique();
        });
    }

    private static PropertyBuilder<T> AsJson<T>(PropertyBuilder<T> property) where T : class => AsJson<T, T>(property);

    /// <summary>
    /// Stores the value as JSON text and compares by that text, so changes made inside a set or
    /// dictionary are saved too.
    /// </summary>
    private static PropertyBuilder<T> AsJson<T, TStored>(PropertyBuilder<T> property) where T : class where TStored : T
    {
        return property.HasConversion(
            v => JsonConvert.SerializeObject(v),
            v => JsonConvert.DeserializeObject<TStored>(v)!,
            new ValueComparer<T>(
                (a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
                v => JsonConvert.SerializeObject(v).GetHashCode(),
                v => JsonConvert.DeserializeObject<TStored>(JsonConvert.SerializeObject(v))!));
    }
}
