/*
 * Maps TargetMeasurementJobLimit entities to the JobLimit table. Each limit must belong to one
 * JobMeasurementEvaluation, whose Limits collection holds it. The class is internal and carries
 * the Obsolete attribute.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    [Obsolete("CQP-321 target limits are now stored on the JobCondition")]
    internal class TargetMeasurementJobLimitMap: EntityTypeConfiguration<TargetMeasurementJobLimit>
    {
        public TargetMeasurementJobLimitMap(string dbSchema)
        {
            ToTable("JobLimit", dbSchema);

            // HasColumnOrder(9) puts this column at position 9 when EF creates the table; no key
            // or other columns are configured here, so EF conventions supply them.
            Property(t => t.JobMeasurementEvaluationOid)
                .HasColumnName("JobMeasurementEvaluationOid")
                .HasColumnOrder(9);

            HasRequired(qcTargetLimit => qcTargetLimit.JobMeasurementEvaluation)
                .WithMany(measurementEvaluation => measurementEvaluation.Limits)
                .HasForeignKey(qcTargetLimit => qcTargetLimit.JobMeasurementEvaluationOid);
        }
    }
}
