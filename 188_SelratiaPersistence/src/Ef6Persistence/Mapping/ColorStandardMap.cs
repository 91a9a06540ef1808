/*
 * Maps ColorStandard to its own table in the given schema, with a name of up to 2000 characters,
 * two dates and OriginalStandardOid.
 */
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    using Domain.DbEntities.ColorQualityAggregate;

    public class ColorStandardMap : EntityTypeConfiguration<ColorStandard>
    {
        public ColorStandardMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("ColorStandard", dbSchema);

            this.Property(jse => jse.Name).HasColumnName("Name").HasColumnOrder(1).HasMaxLength(2000);
            this.Property(jse => jse.CreationDate).HasColumnName("CreationDate").HasColumnOrder(2);
            this.Property(jse => jse.ModificationDate).HasColumnName("ModificationDate").HasColumnOrder(3);
            this.Property(jse => jse.OriginalStandardOid).HasColumnName("OriginalStandardOid").HasColumnOrder(4);

            // HasRequired with WithOptional makes this one-to-zero-or-one. ColorStandard's Oid
            // also serves as its foreign key to JobMeasurement, so a standard can only be saved
            // with a measurement of the same key, while a measurement may have none.
            this.HasRequired(colorStandard => colorStandard.JobMeasurement)
                .WithOptional(jobMeasurement => jobMeasurement.ColorStandard);
        }
    }
}
