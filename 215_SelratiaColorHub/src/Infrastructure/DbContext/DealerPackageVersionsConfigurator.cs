/*
 * Configures dealer package versions so that each version string appears once within a dealer
 * package, Json text is stored as UTF-8 bytes, and description, version and URL have length
 * limits.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class DealerPackageVersionsConfigurator : BaseContextConfiguration<DealerPackageVersion>
{
    public DealerPackageVersionsConfigurator(EntityTypeBuilder<DealerPackageVersion> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder
            .HasIndex(version => new
            {
                version.DealerPackageId,
                version.Version,
            })
            .IsUnique();
        
        // The Json string becomes a binary column, and decoding with the same encoding gives back
        // the same text; for example "é" is stored as two bytes.
        Builder.Property(x => x.Json)
            .HasConversion<byte[]>(
                x => System.Text.Encoding.UTF8.GetBytes(x),
                x => System.Text.Encoding.UTF8.GetString(x)
            );
        
        Builder.Property(x => x.Description)
            .HasMaxLength(2000);
        Builder.Property(x => x.Version)
            .HasMaxLength(450);
        
        Builder.Property(x => x.URL)
            .HasMaxLength(2000);
    }
}
