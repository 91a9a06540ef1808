/*
 * Maps BrandItem with an index on Id and caps on its text columns, and links custom properties and
 * images through BrandItemId so they are deleted with their item.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class BrandItemContextConfigurator(EntityTypeBuilder<BrandItem> builder)
 : BaseContextConfiguration<BrandItem>(builder)
{
  public override void Configure()
  {
    builder.HasIndex(b => b.Id);
    builder.Property(b => b.Name).HasMaxLength(255);
    builder.Property(b => b.Description).HasMaxLength(2000);
    builder.Property(b => b.Sku).HasMaxLength(255);
    builder.HasMany(b => b.CustomProperties)
        .WithOne()
        .HasForeignKey(b => b.BrandItemId)
        .OnDelete(DeleteBehavior.Cascade);
    builder.HasMany(b => b.BrandItemImages)
        .WithOne()
        .HasForeignKey(b => b.BrandItemId)
        .OnDelete(DeleteBehavior.Cascade);
    // ShadeIds gets no column, so whatever it holds is neither saved nor loaded by EF.
    builder.Ignore(b => b.ShadeIds);
  }
}
