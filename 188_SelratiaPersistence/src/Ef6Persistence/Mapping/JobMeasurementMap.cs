/*
 * Maps JobMeasurement to its table in the given schema, with its key and ordered columns, and sets
 * up its links: many evaluations, an optional parent sequence, and three optional one-to-one
 * dependents.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobMeasurementMap : EntityTypeConfiguration<JobMeasurement>
    {
        public JobMeasurementMap(string dbSchema)
        {
            ToTable("JobMeasurement", dbSchema);

            HasKey(jmr => jmr.Oid);

            Property(jmr => jmr.Oid).HasColumnName("Oid").HasColumnOrder(0);
            Property(jmr => jmr.JobSequenceOid).HasColumnName("JobSequenceOid").HasColumnOrder(1);
            Property(jmr => jmr.CreationDate).HasColumnName("CreationDate").HasColumnOrder(2);
            Property(jmr => jmr.ModificationDate).HasColumnName("ModificationDate").HasColumnOrder(3);
            Property(me => me.Concentration).HasColumnName("Concentration").HasColumnOrder(4);
            Property(me => me.Thickness).HasColumnName("Thickness").HasColumnOrder(5);
            Property(me => me.Classification).HasColumnName("Classification").HasColumnOrder(6);
            Property(me => me.Id).HasColumnName("Id").HasColumnOrder(7);
            Property(me => me.Name).HasColumnName("Name").HasMaxLength(2000).HasColumnOrder(8);
            Property(me => me.Memo).HasColumnName("Memo").HasMaxLength(2000).HasColumnOrder(9);
            Property(me => me.KubelkaMunkBoundaryCondition).HasColumnName("KubelkaMunkBoundaryCondition")
                .HasColumnOrder(10);

            HasMany(jobMeasurement => jobMeasurement.JobMeasurementEvaluations)
                .WithRequired(measurementEvaluation=>measurementEvaluation.JobMeasurement)
                .HasForeignKey(measurementEvaluation=>measurementEvaluation.JobMeasurementOid);

            // The sequence is optional, so a measurement may exist with no JobSequence; when there
            // is one, its key sits in JobSequenceOid and the measurement appears in that
            // sequence's Measurements.
            HasOptional(jobMeasurement => jobMeasurement.JobSequence).WithMany(s => s.Measurements)
                .HasForeignKey(r => r.JobSequenceOid);

            // With HasOptional paired with WithRequired and no foreign key named, EF6 makes
            // ColorStandard the dependent and uses its primary key as the key of its
            // JobMeasurement. So each measurement has at most one color standard, and a color
            // standard cannot exist without its measurement; the metadata and recipe links below
            // work the same way.
            HasOptional(jobMeasurement => jobMeasurement.ColorStandard)
                .WithRequired(colorStandard => colorStandard.JobMeasurement);

            HasOptional(jm => jm.JobMeasurementMetaData).WithRequired(jmmd => jmmd.JobMeasurement);
            HasOptional(jm => jm.MeasurementRecipe).WithRequired(jmr => jmr.JobMeasurement);
        }
    }
}
