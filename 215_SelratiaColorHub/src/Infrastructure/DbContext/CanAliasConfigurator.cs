/*
 * Keys can aliases on the pair of can id and product alias id, so a can has at most one alias row
 * per product alias, and limits names to 100 characters.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class CanAliasConfigurator : BaseContextConfiguration<CanAlias>
{
    public CanAliasConfigurator(EntityTypeBuilder<CanAlias> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder.HasKey(can => new
        {
            can.CanId,
            can.ProductAliasId,
        });
        
        Builder.Property(x => x.Name)
            .HasMaxLength(100);
    }
}
