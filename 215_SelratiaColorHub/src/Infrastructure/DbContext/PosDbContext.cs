/*
 * Defines the EF Core context for the pos schema: it exposes a DbSet for each queryable entity and
 * builds the model by handing each entity's builder to its own configurator class. OnModelCreating
 * sets the default schema first, then calls Configure on one configurator per entity, so keys,
 * indexes, column sizes and relationships are set in those classes rather than here.
 * ConfigureConventions adds one rule for every DateTime property in the model.
 * PosDbContextProvider builds instances with SQL Server options, while the parameterless
 * constructor supplies none.
 */
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.Settings;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.DomainEx;
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public sealed class PosDbContext : Microsoft.EntityFrameworkCore.DbContext
{
  /// <summary>
  /// Uses an empty options object, and OnConfiguring adds nothing beyond the base call, so a
  /// context made this way has no database provider set.
  /// </summary>
  public PosDbContext()
    : base(new DbContextOptions<PosDbContext>())
  {
  }
  public PosDbContext(DbContextOptions<PosDbContext> options)
    : base(options)
  {
  }

  /// <summary>
  /// Each property calls Set&lt;T&gt;() on every access, returning the context's one set for that
  /// entity type; types such as ProductIngredient and RecipeProperty have no property here but
  /// still enter the model through the modelBuilder.Entity calls below.
  /// </summary>
  public DbSet<Collection> Collection => Set<Collection>();
  public DbSet<DealerPackage> DealerPackages => Set<DealerPackage>();
  public DbSet<DealerPackageVersion> DealerPackageVersions => Set<DealerPackageVersion>();
  public DbSet<Product> Products => Set<Product>();
  public DbSet<IlluminantObserver> IlluminantObservers => Set<IlluminantObserver>();
  public DbSet<ProductAlias> ProductAliases => Set<ProductAlias>();
  public DbSet<IngredientAlias> IngredientAliases => Set<IngredientAlias>();
  public DbSet<CanAlias> CanAliases => Set<CanAlias>();
  public DbSet<CollectionAlias> CollectionAliases => Set<CollectionAlias>();
  public DbSet<Setting> Settings => Set<Setting>();
  public DbSet<SingleShadeAlias> SingleShadeAliases => Set<SingleShadeAlias>();
  public DbSet<ShadeAlias> ShadeAliases => Set<ShadeAlias>();
  public DbSet<ShadePropertyType> ShadePropertyTypes => Set<ShadePropertyType>();
  public DbSet<DefaultVersion> DefaultVersions => Set<DefaultVersion>();
  public DbSet<Shade> Shades => Set<Shade>();
  public DbSet<ShadeCustomProperty> ShadeCustomProperties => Set<ShadeCustomProperty>();
  public DbSet<PoolRecipe> Recipes => Set<PoolRecipe>();
  public DbSet<ColorAssignment> ColorAssignments => Set<ColorAssignment>();
  public DbSet<Color> Colors => Set<Color>();
  public DbSet<SecretUrlIdentifier> SecretUrlIdentifier => Set<SecretUrlIdentifier>();
  public DbSet<ShadeAliasInCollections> ShadeAliasInCollections => Set<ShadeAliasInCollections>();
  public DbSet<Ingredient> Ingredients => Set<Ingredient>();
  public DbSet<Can> Cans => Set<Can>();
  public DbSet<CanComponent> CanComponent => Set<CanComponent>();
  public DbSet<ColorCoordinate> ColorCoordinates => Set<ColorCoordinate>();

  public DbSet<Domain.BrandItemAggregate.Brand> Brands => Set<Domain.BrandItemAggregate.Brand>();

  public DbSet<Domain.BrandItemAggregate.BrandItem> BrandItems => Set<Domain.BrandItemAggregate.BrandItem>();
  public DbSet<ShadeTolerance> ShadeTolerances => Set<ShadeTolerance>();
  public DbSet<RecipeColorCoordinate> RecipeColorCoordinates => Set<RecipeColorCoordinate>();


  /// <summary>
  /// Only forwards to the base, so connection settings come solely from the options given to the
  /// constructor.
  /// </summary>
  protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
  {
    base.OnConfiguring(optionsBuilder);
  }

  protected override void OnModelCreating(ModelBuilder modelBuilder)
  {
    // Tables with no schema of their own go under pos, the same schema PosDbContextProvider uses
    // for the migrations history table.
    modelBuilder.HasDefaultSchema("pos");

    // Each configurator receives modelBuilder.Entity<T>(), which registers T in the model if it is
    // not already there, and its Configure call then adds that entity's keys, indexes, lengths and
    // relationships.
    new CollectionConfigurator(modelBuilder.Entity<Collection>()).Configure();
    new ProductAliasConfigurator(modelBuilder.Entity<ProductAlias>()).Configure();
    new IngredientAliasConfigurator(modelBuilder.Entity<IngredientAlias>()).Configure();
    new CollectionAliasConfigurator(modelBuilder.Entity<CollectionAlias>()).Configure();
    new CanAliasConfigurator(modelBuilder.Entity<CanAlias>()).Configure();
    new SettingsConfigurator(modelBuilder.Entity<Setting>()).Configure();
    new ShadeContextConfigurator(modelBuilder.Entity<Shade>()).Configure();
    new ShadeCustomPropertyContextConfigurator(modelBuilder.Entity<ShadeCustomProperty>()).Configure();
    new ProductContextConfigurator(modelBuilder.Entity<Product>()).Configure();
    new ProductIngredientContextConfigurator(modelBuilder.Entity<ProductIngredient>()).Configure();
    new RecipeContextConfigurator(modelBuilder.Entity<PoolRecipe>()).Configure();
    new RecipePropertyContextConfigurator(modelBuilder.Entity<RecipeProperty>()).Configure();
    new ColorConfigurator(modelBuilder.Entity<Color>()).Configure();
    new IngredientConfigurator(modelBuilder.Entity<Ingredient>()).Configure();
    new CanConfigurator(modelBuilder.Entity<Can>()).Configure();
    new DealerPackageConfigurator(modelBuilder.Entity<DealerPackage>()).Configure();
    new ColorAssignmentConfigurator(modelBuilder.Entity<ColorAssignment>()).Configure();
    new ShadeAliasInCollectionsConfigurator(modelBuilder.Entity<ShadeAliasInCollections>())
      .Configure();
    new DealerPackageVersionsConfigurator(modelBuilder.Entity<DealerPackageVersion>()).Configure();

    new DefaultVersionConfigurator(modelBuilder.Entity<DefaultVersion>()).Configure();

    new ShadePropertyTypeConfigurator(modelBuilder.Entity<ShadePropertyType>()).Configure();
    new SingleShadeAliasConfigurator(modelBuilder.Entity<SingleShadeAlias>()).Configure();
    new ShadeAliasConfigurator(modelBuilder.Entity<ShadeAlias>()).Configure();
    new ShadeToleranceContextConfigurator(modelBuilder.Entity<ShadeTolerance>()).Configure();

    // The BrandId relationship to BrandItems is declared in BrandContextConfigurator, so
    // BrandItemContextConfigurator covers only the item's own columns and child collections.
    new BrandItemContextConfigurator(modelBuilder.Entity<Domain.BrandItemAggregate.BrandItem>()).Configure();
    new BrandContextConfigurator(modelBuilder.Entity<Domain.BrandItemAggregate.Brand>()).Configure();
    new BrandCustomPropertyContextConfigurator(modelBuilder.Entity<Domain.BrandItemAggregate.BrandCustomProperty>()).Configure();
    new BrandItemCustomPropertyContextConfigurator(modelBuilder.Entity<Domain.BrandItemAggregate.BrandItemCustomProperty>()).Configure();
    new BrandItemMeasurementPointContextConfigurator(modelBuilder.Entity<Domain.BrandItemAggregate.BrandItemMeasurementPoint>()).Configure();
  }

  protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
  {
    // Every DateTime property of every entity is stored through DateTimeToUniversalTimeConverter,
    // so no entity configurator needs to set a conversion for it.
    configurationBuilder.Properties<DateTime>().HaveConversion<DateTimeToUniversalTimeConverter>();
  }
}
