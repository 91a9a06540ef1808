/*
 * Configures collections so that no two share a name, gives the ShadeIds property no column, and
 * limits names to 255 characters.
 */
using Selratia.ColorHub.Domain.CollectionAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class CollectionConfigurator : BaseContextConfiguration<Collection>
{
    public CollectionConfigurator(EntityTypeBuilder<Collection> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder
            .HasIndex(col => new
            {
                col.Name,
            })
            .IsUnique();
        
        // ShadeIds exists only on the object, so it is neither saved nor filled in by queries.
        Builder.Ignore(col => col.ShadeIds);
        
        Builder.Property(x => x.Name)
            .HasMaxLength(255);
    }
}
