using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class RecipeContextConfigurator(EntityTypeBuilder<PoolRecipe> builder)
  : BaseContextConfiguration<PoolRecipe>(builder)
{
  /// <summary>
  /// Maps recipes with their preview RGB and spectrum as text columns; coordinates, components and
  /// properties hang off a required shadow PoolRecipeId and are removed with their recipe.
  /// </summary>
  public override void Configure()
  {
    builder.HasKey(recipe => recipe.Id);

    // SourceId plus SourceSequence identifies one recipe.
    builder.HasIndex(recipe => new { recipe.SourceId, recipe.SourceSequence })
      .IsUnique();

    builder.Property(x => x.SourceName).IsRequired(false).HasMaxLength(255);
    builder.Property(x => x.Sku).IsRequired().HasMaxLength(255);
    builder.Property(x => x.PreviewRgb).HasJsonConversion().IsRequired().HasMaxLength(255);
    builder.Property(x => x.SpectralData).HasJsonConversion().IsRequired().HasMaxLength(2000);

    builder.HasMany(x => x.Coordinates)
      .WithOne()
      .HasForeignKey("PoolRecipeId")
      .IsRequired()
      .OnDelete(DeleteBehavior.Cascade);

    builder.HasMany(x => x.Components)
      .WithOne()
      .HasForeignKey("PoolRecipeId")
      .IsRequired()
      .OnDelete(DeleteBehavior.Cascade);

    builder.HasMany(x => x.Properties)
      .WithOne()
      .HasForeignKey("PoolRecipeId")
      .IsRequired()
      .OnDelete(DeleteBehavior.Cascade);
  }
}
