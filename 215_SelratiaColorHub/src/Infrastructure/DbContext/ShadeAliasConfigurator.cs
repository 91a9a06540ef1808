/*
 * Maps ShadeAlias with a required link to its ShadePropertyType and a 255-character Name.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ShadeAliasConfigurator(EntityTypeBuilder<ShadeAlias> builder) : BaseContextConfiguration<ShadeAlias>(builder)
{
  public override void Configure()
  {
    builder.Property(p => p.ShadePropertyTypeId).IsRequired();
    // WithMany() leaves ShadePropertyType without a collection of aliases; the foreign key is
    // ShadePropertyTypeId, made required on the line above.
    builder
      .HasOne(p => p.ShadePropertyType)
      .WithMany()
      .HasForeignKey(p => p.ShadePropertyTypeId);
    builder.Property(x => x.Name).HasMaxLength(255);
  }
}
