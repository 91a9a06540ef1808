/*
 * Maps brand item custom properties the same way as brand custom properties: a non-unique index on
 * PropertyTypeId capped at 20 characters, and Value capped at 255.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class BrandItemCustomPropertyContextConfigurator(
  EntityTypeBuilder<BrandItemCustomProperty> builder)
  : BaseContextConfiguration<BrandItemCustomProperty>(builder)
{
  public override void Configure()
  {
    builder.HasIndex(b => b.PropertyTypeId);
    builder.Property(b => b.PropertyTypeId).HasMaxLength(20);
    builder.Property(b => b.Value).HasMaxLength(255);
  }
}
