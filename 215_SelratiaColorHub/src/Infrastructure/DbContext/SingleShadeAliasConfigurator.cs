/*
 * Maps SingleShadeAlias with required DealerPackageId and ShadeId and a 255-character Name; it
 * declares no relationships or indexes for those two columns.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class SingleShadeAliasConfigurator(EntityTypeBuilder<SingleShadeAlias> builder) : BaseContextConfiguration<SingleShadeAlias>(builder)
{
  public override void Configure()
  {
    builder.Property(p => p.DealerPackageId).IsRequired();
    builder.Property(p => p.ShadeId).IsRequired();
    builder.Property(x => x.Name).HasMaxLength(255);
  }
}
