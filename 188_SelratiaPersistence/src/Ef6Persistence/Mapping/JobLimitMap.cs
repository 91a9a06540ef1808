/*
 * Maps JobLimit to the JobLimit table in the given schema. It makes each limit require a
 * JobCondition through ConditionOid, the same relationship that JobConditionMap declares from the
 * HasMany side. No key is configured in this map.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobLimitMap : EntityTypeConfiguration<JobLimit>
    {
        public JobLimitMap(string dbSchema)
        {
            // Table & Column Mappings
            ToTable("JobLimit", dbSchema);
            // Only ConditionOid gets an explicit position (10); the other columns keep EF's
            // default order.
            Property(t => t.ConditionOid).HasColumnOrder(10).HasColumnName("ConditionOid");
            Property(t => t.JobLimitGroupTypeOid).HasColumnName("JobLimitGroupTypeOid");
            Property(t => t.TargetMeasurementOid).HasColumnName("TargetMeasurementOid");

            // Relationships
            HasRequired(qcColorQualityLimit => qcColorQualityLimit.Condition)
                .WithMany(jobCondition => jobCondition.QcColorQualityLimits)
                .HasForeignKey(qcColorQualityLimit => qcColorQualityLimit.ConditionOid);
        }
    }
}
