/*
 * Maps Property rows, each holding a value for a PropertyType, to the Property table in the given
 * schema, using underscore-style column names and linking each row to PropertyType, ColorQuality
 * and JobMeasurement.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityAggregate;


namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PropertyMap : EntityTypeConfiguration<Property>
    {
        public PropertyMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Twenty characters matches the length of PropertyType's key in PropertyTypeMap; this
            // column is the foreign key to that key, so the two lengths must stay equal.
            Property(t => t.PropertyTypeId)
                .IsRequired()
                .HasMaxLength(20);

            Property(t => t.PropertyValue);

            // Table & Column Mappings
            ToTable("Property", dbSchema);
            Property(t => t.Oid).HasColumnName("Property_OID");
            Property(t => t.PropertyTypeId).HasColumnName("PropertyType_ID");
            Property(t => t.RecordOid).HasColumnName("Record_OID");
            Property(t => t.RecordSequence).HasColumnName("Record_Sequence");
            Property(t => t.PropertyValue).HasColumnName("PropertyValue");
            Property(property => property.ColorQualityOid).HasColumnName("ColorQualityOid");
            Property(property => property.JobMeasurementOid).HasColumnName("JobMeasurementOid");

            // Both links are optional, so ColorQualityOid and JobMeasurementOid may be null;
            // nothing here requires a row to carry one, both or neither.
            HasOptional(property => property.ColorQuality).WithMany(colorQuality => colorQuality.Properties)
                .HasForeignKey(property => property.ColorQualityOid);
            HasOptional(property => property.JobMeasurement).WithMany(jobMeasurement => jobMeasurement.Properties)
                .HasForeignKey(property => property.JobMeasurementOid);

            // WithMany() with no argument leaves PropertyType without a collection of its
            // properties; the referenced key is PropertyTypeId, not Oid.
            HasRequired(p => p.PropertyType).WithMany().HasForeignKey(p => p.PropertyTypeId);

            // Ignores
            Ignore(t => t.IsChecked);
        }
    }
}
