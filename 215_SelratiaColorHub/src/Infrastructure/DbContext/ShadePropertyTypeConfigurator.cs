/*
 * Requires each shade property type to have a key of up to 100 characters and keeps keys unique,
 * so saving a duplicate key fails.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ShadePropertyTypeConfigurator : BaseContextConfiguration<ShadePropertyType>
{
    public ShadePropertyTypeConfigurator(EntityTypeBuilder<ShadePropertyType> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder.Property(p => p.Key)
            .HasMaxLength(100)
            .IsRequired();

        Builder.HasIndex(p => p.Key).IsUnique();
        Builder.Property(p => p.Id);
    }
}
