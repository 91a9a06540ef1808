/*
 * Limits a shade custom property's type id to 20 characters and its value to 255; the link to its
 * shade is set up in ShadeContextConfigurator.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext
{
    public class ShadeCustomPropertyContextConfigurator : BaseContextConfiguration<ShadeCustomProperty>
    {
        public ShadeCustomPropertyContextConfigurator(EntityTypeBuilder<ShadeCustomProperty> builder) : base(builder)
        {
        }

        public override void Configure()
        {
            Builder.Property(p => p.PropertyTypeId)
                .HasMaxLength(20);
            
            Builder.Property(p => p.Value)
                .HasMaxLength(255);
        }
    }
}
