/*
 * Maps cans with a unique index on source id, a 100-character name limit, and a required
 * one-to-many link to their components through a CanId foreign key.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class CanConfigurator : BaseContextConfiguration<Can>
{
    public CanConfigurator(EntityTypeBuilder<Can> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder
            .HasIndex(can => new
            {
                can.SourceId
            })
            .IsUnique();
        
        Builder.Property(x => x.Name)
            .HasMaxLength(100);

        // The key is named by string because WithOne() gives no navigation back to the can, and
        // cascade delete removes a can's components along with the can.
        Builder.HasMany(x => x.Components)
            .WithOne()
            .HasForeignKey("CanId")
            .IsRequired()
            .OnDelete(DeleteBehavior.Cascade)
            ;
    }
}
