/*
 * Stores the data of a JobMeasurement in the JobMeasurementData table as one blob column keyed by
 * Oid. The Data helper is ignored, so only the blob is persisted. The HasRequired/WithOptional
 * pair makes a one-to-zero-or-one link: a measurement may have no data row, but a data row cannot
 * exist without its measurement.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobMeasurementDataMap : EntityTypeConfiguration<JobMeasurementData>
    {
        public JobMeasurementDataMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("JobMeasurementData", dbSchema);
            // With HasRequired/WithOptional, EF6 also uses this Oid as the foreign key, so it must
            // equal the owning JobMeasurement's Oid.
            Property(jobMeasurementData => jobMeasurementData.Oid).HasColumnName("Oid").HasColumnOrder(0);
            Property(jobMeasurementData => jobMeasurementData.JobMeasurementDataBlob).HasColumnName("JobMeasurementDataBlob").HasColumnOrder(1);

            // Ignored helpers
            Ignore(jobMeasurementData => jobMeasurementData.Data);

            // Relationships
            HasRequired(jobMeasurementData => jobMeasurementData.JobMeasurement)
                .WithOptional(jobMeasurement => jobMeasurement.JobMeasurementData);
        }
    }
}
