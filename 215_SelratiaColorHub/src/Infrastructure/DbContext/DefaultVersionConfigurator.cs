/*
 * Makes DealerPackageId unique among DefaultVersion rows.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Logging;


namespace Selratia.ColorHub.Infrastructure.DbContext;

public class DefaultVersionConfigurator(EntityTypeBuilder<DefaultVersion> builder) : BaseContextConfiguration<DefaultVersion>(builder)
{
  public override void Configure()
  {
    // The anonymous type holds one member, so this is a single-column unique index: a second
    // DefaultVersion for the same DealerPackageId is rejected by the database.
    builder.HasIndex(version =>
      new
      {
        version.DealerPackageId
      }).IsUnique();
  }
}
