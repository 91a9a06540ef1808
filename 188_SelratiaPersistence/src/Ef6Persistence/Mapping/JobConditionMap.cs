/*
 * Configures how Entity Framework 6 stores JobCondition rows in the JobCondition table of the
 * schema passed in by the caller. The constructor makes Oid the key, gives each persisted property
 * a named column with a fixed position, and removes the helper properties from the model so they
 * get no column. It also declares the one-to-many link to QcColorQualityLimits: each limit must
 * have a Condition, found through its ConditionOid. JobLimitMap declares the same link from the
 * limit's end, so the two declarations must stay consistent.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobConditionMap : EntityTypeConfiguration<JobCondition>
    {
        /// <summary>
        /// dbSchema goes straight to ToTable, so the same map can target whichever schema the
        /// context is built with.
        /// </summary>
        public JobConditionMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("JobCondition", dbSchema);
            // HasColumnOrder only sets column positions when EF creates the table. Here positions
            // 0 to 21 run without gaps, so a new column would take position 22.
            Property(t => t.Oid).HasColumnName("Oid").HasColumnOrder(0);
            Property(t => t.ColorQualityOid).HasColumnName("ColorQualityOid").HasColumnOrder(1);
            Property(t => t.StdIlluminantEnum).HasColumnName("StdIlluminantEnum").HasColumnOrder(2);
            Property(t => t.StdObserverEnum).HasColumnName("StdObserverEnum").HasColumnOrder(3);
            // HasMaxLength(255) sizes the text column, and EF validation rejects a longer string
            // when SaveChanges runs. The instrument, geometry, filter and aperture columns below
            // have the same cap.
            Property(t => t.Name).HasColumnName("Name").HasColumnOrder(4).HasMaxLength(255);
            Property(t => t.ApplySaunderson).HasColumnName("ApplySaunderson").HasColumnOrder(5);
            Property(t => t.SubtractGlossStd).HasColumnName("SubtractGlossStd").HasColumnOrder(6);
            Property(t => t.GlossSubtractionStd).HasColumnName("GlossSubtractionStd").HasColumnOrder(7);
            Property(t => t.SubtractGlossSample).HasColumnName("SubtractGlossSample").HasColumnOrder(8);
            Property(t => t.GlossSubtractionSample).HasColumnName("GlossSubtractionSample").HasColumnOrder(9);
            Property(t => t.InstrumentFactor).HasColumnName("InstrumentFactor").HasColumnOrder(10);
            Property(t => t.InstrumentOffset).HasColumnName("InstrumentOffset").HasColumnOrder(11);
            Property(t => t.AngleSequence).HasColumnName("AngleSequence").HasColumnOrder(12);
            Property(t => t.InstrumentTypeId).HasColumnName("InstrumentTypeId").HasColumnOrder(13).HasMaxLength(255);
            Property(t => t.InstrumentSerialNumber).HasColumnName("InstrumentSerialNumber").HasColumnOrder(14).HasMaxLength(255);
            Property(t => t.Geometry).HasColumnName("Geometry").HasColumnOrder(15).HasMaxLength(255);
            Property(t => t.SpecularTypeEnum).HasColumnName("SpecularTypeEnum").HasColumnOrder(16);
            Property(t => t.SpectrumAdjustmentModeEnum).HasColumnName("SpectrumAdjustmentModeEnum").HasColumnOrder(17);
            Property(t => t.FilterTypeId).HasColumnName("FilterTypeId").HasColumnOrder(18).HasMaxLength(255);
            Property(t => t.Aperture).HasColumnName("Aperture").HasColumnOrder(19).HasMaxLength(255);
            Property(t => t.CutOff).HasColumnName("CutOff").HasColumnOrder(20);
            Property(t => t.Sequence).HasColumnName("Sequence").HasColumnOrder(21);

            // Ignored helpers
            Ignore(t => t.StdIlluminant);
            // Ignored members are neither stored nor usable inside LINQ to Entities queries.
            // Queries have to filter on the mapped columns such as StdIlluminantEnum and
            // SpecularTypeEnum.
            Ignore(t => t.StdObserver);
            Ignore(t => t.SpecularType);
            Ignore(t => t.GeometryType);
            Ignore(t => t.InstrumentType);
            Ignore(t => t.SpectrumAdjustmentMode);

            // Relationships
            HasMany(jobCondition => jobCondition.QcColorQualityLimits)
                .WithRequired(qcColorQualityLimit => qcColorQualityLimit.Condition)
                .HasForeignKey(qcColorQualityLimit => qcColorQualityLimit.ConditionOid);
        }
    }
}
