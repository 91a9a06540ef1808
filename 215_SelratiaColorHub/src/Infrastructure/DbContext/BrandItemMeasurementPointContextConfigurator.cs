/*
 * Maps BrandItemMeasurementPoint with an index on Id and caps Label and Comment at 255 characters
 * each, so longer text does not fit their columns.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class BrandItemMeasurementPointContextConfigurator(EntityTypeBuilder<BrandItemMeasurementPoint> builder)
 : BaseContextConfiguration<BrandItemMeasurementPoint>(builder)
{
  public override void Configure()
  {
    builder.HasIndex(bi => bi.Id);
    builder.Property(bi => bi.Label).HasMaxLength(255);
    builder.Property(bi => bi.Comment).HasMaxLength(255);
  }
}
