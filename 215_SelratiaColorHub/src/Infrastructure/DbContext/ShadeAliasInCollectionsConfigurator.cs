/*
 * Maps the ShadeAliasPerAssignments database view as rows of shade, product alias and shade alias
 * names, each up to 255 characters.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ShadeAliasInCollectionsConfigurator : BaseContextConfiguration<ShadeAliasInCollections>
{
    public ShadeAliasInCollectionsConfigurator(EntityTypeBuilder<ShadeAliasInCollections> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        // A keyless type is not tracked, so its rows can be queried but not inserted, updated or
        // deleted.
        Builder.HasNoKey();
        
        // Migrations do not create views, so this view must already exist in the database.
        Builder.ToView("ShadeAliasPerAssignments");

        Builder.Property(x => x.ShadeName)
            .HasMaxLength(255);
        
        Builder.Property(x => x.ProductAliasName)
            .HasMaxLength(255);
        
        Builder.Property(x => x.ShadeAliasName)
            .HasMaxLength(255);
    }
}
