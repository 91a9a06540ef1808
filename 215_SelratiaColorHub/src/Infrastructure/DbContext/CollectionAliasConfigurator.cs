/*
 * Gives collection aliases a key made of the single Id column, declared through an anonymous type,
 * and limits alias names to 255 characters.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class CollectionAliasConfigurator : BaseContextConfiguration<CollectionAlias>
{
    public CollectionAliasConfigurator(EntityTypeBuilder<CollectionAlias> builder) : base(builder)
    {
    }
    
    public override void Configure()
    {
        Builder.HasKey(alias => new
        {
            alias.Id,
        });
        
        Builder.Property(x => x.Name)
            .HasMaxLength(255);
    }
}
