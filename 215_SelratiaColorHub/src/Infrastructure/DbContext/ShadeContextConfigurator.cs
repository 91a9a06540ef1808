/*
 * Maps shades with an Id key, Original as the database default status, length limits on text,
 * custom properties that belong to the shade, and optional links to a collection and a brand item.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ShadeContextConfigurator : BaseContextConfiguration<Shade>
{
    public ShadeContextConfigurator(EntityTypeBuilder<Shade> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder.HasKey(shade => shade.Id);
        
        Builder.Property(s => s.Status)
            .HasDefaultValue(ShadeStatus.Original);
            
        Builder.Property(x => x.Name)
            .HasMaxLength(255);
        
        Builder.Property(x => x.Sku)
            .HasMaxLength(255);
        
        Builder.Property(x => x.Description)
            .HasMaxLength(2000);

        // Custom properties keep no navigation back to the shade, and deleting a shade deletes its
        // custom properties.
        Builder.HasMany(s => s.CustomProperties)
            .WithOne()
            .HasForeignKey(cp => cp.ShadeId)
            .OnDelete(DeleteBehavior.Cascade);

        // Collection has no shade collection of its own; the link is optional and NoAction means
        // deleting a collection does not cascade to its shades.
        Builder.HasOne<Domain.CollectionAggregate.Collection>()
            .WithMany()
            .HasForeignKey(s => s.CollectionId)
            .IsRequired(false)
            .OnDelete(DeleteBehavior.NoAction);

        // The brand item link works the same way: it is optional, there is no navigation, and
        // nothing cascades on delete.
        Builder.HasOne<BrandItem>()
            .WithMany()
            .HasForeignKey(s => s.BrandItemId)
            .IsRequired(false)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
