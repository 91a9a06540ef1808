/*
 * Keys product aliases on dealer package id plus product id, giving each product at most one alias
 * per dealer package, with names up to 255 characters.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ProductAliasConfigurator : BaseContextConfiguration<ProductAlias>
{
    public ProductAliasConfigurator(EntityTypeBuilder<ProductAlias> builder) : base(builder)
    {
    }
    
    public override void Configure()
    {
        Builder.HasKey(alias => new
        {
            alias.DealerPackageId,
            alias.ProductId,
        });
        
        Builder.Property(x => x.Name)
            .HasMaxLength(255);
    }
}
