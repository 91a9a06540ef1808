/*
 * Maps brand custom properties with a non-unique index on PropertyTypeId for lookups by type,
 * capping PropertyTypeId at 20 characters and Value at 255.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class BrandCustomPropertyContextConfigurator(
  EntityTypeBuilder<BrandCustomProperty> builder)
  : BaseContextConfiguration<BrandCustomProperty>(builder)
{
  public override void Configure()
  {
    builder.HasIndex(b => b.PropertyTypeId);
    builder.Property(b => b.PropertyTypeId).HasMaxLength(20);
    builder.Property(b => b.Value).HasMaxLength(255);
  }
}
