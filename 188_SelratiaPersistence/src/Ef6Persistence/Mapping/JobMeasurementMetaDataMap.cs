/*
 * Maps JobMeasurementMetaData to its own table as a key plus one blob column, leaves MetaData
 * unmapped, and ties each row to exactly one JobMeasurement.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobMeasurementMetaDataMap : EntityTypeConfiguration<JobMeasurementMetaData>
    {
        public JobMeasurementMetaDataMap(string dbSchema)
        {
            HasKey(t => t.Oid);
            ToTable("JobMeasurementMetaData", dbSchema);

            Property(jobMeasurementMetaData => jobMeasurementMetaData.Oid).HasColumnName("Oid").HasColumnOrder(0);
            Property(jobMeasurementMetaData => jobMeasurementMetaData.JobMeasurementMetaDataBlob)
                .HasColumnName("JobMeasurementMetaDataBlob").HasColumnOrder(1);
            
            Ignore(jobMeasurementData=>jobMeasurementData.MetaData);

            // This mirrors the HasOptional in JobMeasurementMap: the Oid here is also the owning
            // JobMeasurement's Oid, so the two must match when inserting.
            HasRequired(jobMeasurementMetaData=>jobMeasurementMetaData.JobMeasurement)
                .WithOptional(jobMeasurement=>jobMeasurement.JobMeasurementMetaData);
        }
    }
}
