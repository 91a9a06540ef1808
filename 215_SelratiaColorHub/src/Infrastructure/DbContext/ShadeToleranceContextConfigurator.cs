/*
 * Gives shade tolerances an Id key and a required ShadeId column, which links each tolerance to
 * the shade whose Tolerances collection holds it.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext
{
    public class ShadeToleranceContextConfigurator : BaseContextConfiguration<ShadeTolerance>
    {
        public ShadeToleranceContextConfigurator(EntityTypeBuilder<ShadeTolerance> builder) : base(builder)
        {
        }

        public override void Configure()
        {
            Builder.HasKey(st => st.Id);

            // ShadeId is declared by name with type Guid and marked required, so the foreign key
            // below is non-nullable.
            Builder.Property<Guid>("ShadeId").IsRequired();

            Builder.HasOne<Shade>()
                .WithMany(shade => shade.Tolerances)
                .HasForeignKey("ShadeId");
        }
    }
}
