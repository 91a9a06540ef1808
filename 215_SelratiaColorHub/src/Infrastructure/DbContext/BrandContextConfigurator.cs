/*
 * Maps the Brand entity, indexing Id and capping Name at 255, Description at 2000 and Sku at 255
 * characters.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class BrandContextConfigurator(EntityTypeBuilder<Domain.BrandItemAggregate.Brand> builder)
 : BaseContextConfiguration<Domain.BrandItemAggregate.Brand>(builder)
{
  public override void Configure()
  {
    builder.HasIndex(b => b.Id);
    builder.Property(b => b.Name).HasMaxLength(255);
    builder.Property(b => b.Description).HasMaxLength(2000);
    builder.Property(b => b.Sku).HasMaxLength(255);
    // Sub-brands point to their parent through ParentBrandId; this link sets neither IsRequired
    // nor a delete behavior, so both follow EF's defaults for that key.
    builder.HasMany(b => b.SubBrands)
        .WithOne()
        .HasForeignKey(b => b.ParentBrandId);
    // Custom properties and brand items must carry a BrandId, and deleting a brand in the database
    // deletes those rows with it.
    builder.HasMany(b => b.CustomProperties)
      .WithOne()
      .HasForeignKey(cp => cp.BrandId)
      .IsRequired()
      .OnDelete(DeleteBehavior.Cascade);
    builder.HasMany(b => b.BrandItems)
      .WithOne()
      .HasForeignKey(bi => bi.BrandId)
      .IsRequired()
      .OnDelete(DeleteBehavior.Cascade);
  }
}
