/*
 * Maps recipe properties like the brand property tables: a non-unique index on PropertyTypeId, a
 * 20-character cap on it and a 255-character cap on Value.
 */
using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class RecipePropertyContextConfigurator(
  EntityTypeBuilder<RecipeProperty> builder)
  : BaseContextConfiguration<RecipeProperty>(builder)
{
  public override void Configure()
  {
    builder.HasIndex(rp => rp.PropertyTypeId);
    builder.Property(rp => rp.PropertyTypeId).HasMaxLength(20);
    builder.Property(rp => rp.Value).HasMaxLength(255);
  }
}
