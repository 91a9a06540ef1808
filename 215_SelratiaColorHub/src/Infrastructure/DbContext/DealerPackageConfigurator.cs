/*
 * Makes dealer package names unique through an index and limits them to 50 characters, so a
 * duplicate name is rejected by a database built from this model.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class DealerPackageConfigurator : BaseContextConfiguration<DealerPackage>
{
    public DealerPackageConfigurator(EntityTypeBuilder<DealerPackage> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder
            .HasIndex(dealerPackage => new
            {
                dealerPackage.Name,
            })
            .IsUnique();
        
        Builder.Property(x => x.Name)
            .HasMaxLength(50);
    }
}
