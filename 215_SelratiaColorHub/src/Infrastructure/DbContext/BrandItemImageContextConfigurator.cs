/*
 * Maps BrandItemImage with an index on Id and a 255-character Name.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class BrandItemImageContextConfigurator(EntityTypeBuilder<BrandItemImage> builder)
 : BaseContextConfiguration<BrandItemImage>(builder)
{
  public override void Configure()
  {
    builder.HasIndex(i => i.Id);
    builder.Property(b => b.Name).HasMaxLength(255);
    // Each measurement point refers to its image by BrandItemImageId, and deleting an image in the
    // database deletes its points too.
    builder.HasMany(i => i.MeasurementPoints)
        .WithOne()
        .HasForeignKey(i => i.BrandItemImageId)
        .OnDelete(DeleteBehavior.Cascade);
  }
}
