/*
 * Configures how Entity Framework 6 stores JobEvaluation rows in the JobEvaluation table of the
 * caller's schema, keyed by Oid. Many of its columns repeat JobConditionMap's settings, such as
 * illuminant, observer, specular type, geometry, instrument, gloss subtraction, aperture and
 * cut-off, but at different positions. Outcome columns follow, such as Passed, Score, PassedIndex
 * and the two failure counts. No relationship is declared, so ColorQualityOid and ConditionOid are
 * stored as plain values, and four helper properties are left out of the model.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobEvaluationMap : EntityTypeConfiguration<JobEvaluation>
    {
        /// <summary>
        /// As in the other maps, dbSchema only feeds ToTable; the table name itself is fixed.
        /// </summary>
        public JobEvaluationMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("JobEvaluation", dbSchema);
            // The positions here run from 0 to 31 without gaps and only matter when EF creates the
            // table. A new column would take position 32.
            Property(jse => jse.Oid).HasColumnName("Oid").HasColumnOrder(0);
            Property(jse => jse.ColorQualityOid).HasColumnName("ColorQualityOid").HasColumnOrder(1);
            // ConditionOid is stored as a plain column. This map declares no navigation or
            // foreign-key constraint to JobCondition for it.
            Property(jse => jse.ConditionOid).HasColumnName("ConditionOid").HasColumnOrder(2);
            Property(jse => jse.StdIlluminantEnum).HasColumnName("StdIlluminantEnum").HasColumnOrder(3);
            Property(jse => jse.StdObserverEnum).HasColumnName("StdObserverEnum").HasColumnOrder(4);
            Property(jse => jse.SpecularTypeEnum).HasColumnName("SpecularTypeEnum").HasColumnOrder(5);
            Property(jse => jse.Geometry).HasColumnName("Geometry").HasColumnOrder(6).HasMaxLength(255);
            Property(jse => jse.InstrumentTypeId).HasColumnName("InstrumentTypeId").HasColumnOrder(7).HasMaxLength(255);
            Property(jse => jse.InstrumentSerialNumber).HasColumnName("InstrumentSerialNumber").HasColumnOrder(8).HasMaxLength(255);
            Property(jse => jse.AngleSequence).HasColumnName("AngleSequence").HasColumnOrder(9);
            Property(jse => jse.InstrumentFactor).HasColumnName("InstrumentFactor").HasColumnOrder(10);
            Property(jse => jse.InstrumentOffset).HasColumnName("InstrumentOffset").HasColumnOrder(11);
            Property(jse => jse.ApplySaunderson).HasColumnName("ApplySaunderson").HasColumnOrder(12);
            Property(jse => jse.Passed).HasColumnName("Passed").HasColumnOrder(13);
            Property(jse => jse.Score).HasColumnName("Score").HasColumnOrder(14);
            Property(jse => jse.CreationDate).HasColumnName("CreationDate").HasColumnOrder(15);
            Property(jse => jse.RightFirstTime).HasColumnName("RightFirstTime").HasColumnOrder(16);
            Property(jse => jse.SetupDowntimeHours).HasColumnName("SetupDowntimeHours").HasColumnOrder(17);
            Property(jse => jse.SpectrumAdjustmentModeEnum).HasColumnName("SpectrumAdjustmentModeEnum").HasColumnOrder(18);
            Property(jse => jse.SubtractGlossStd).HasColumnName("SubtractGlossStd").HasColumnOrder(19);
            Property(jse => jse.GlossSubtractionStd).HasColumnName("GlossSubtractionStd").HasColumnOrder(20);
            Property(jse => jse.SubtractGlossSample).HasColumnName("SubtractGlossSample").HasColumnOrder(21);
            Property(jse => jse.GlossSubtractionSample).HasColumnName("GlossSubtractionSample").HasColumnOrder(22);
            // Status is a text column capped at 255 characters, like Geometry and the instrument
            // columns. EF validation rejects longer values when saving.
            Property(jse => jse.Status).HasColumnName("Status").HasColumnOrder(23).HasMaxLength(255);
            Property(jse => jse.FilterTypeId).HasColumnName("FilterTypeId").HasColumnOrder(24).HasMaxLength(255);
            Property(jse => jse.SpectrumFormatEnum).HasColumnName("SpectrumFormatEnum").HasColumnOrder(25);
            Property(jse => jse.PassedIndex).HasColumnName("PassedIndex").HasColumnOrder(26);
            Property(jse => jse.StrengthRelatedFailures).HasColumnName("StrengthRelatedFailures").HasColumnOrder(27);
            Property(jse => jse.NonStrengthRelatedFailures).HasColumnName("NonStrengthRelatedFailures").HasColumnOrder(28);
            Property(t => t.Aperture).HasColumnName("Aperture").HasColumnOrder(29).HasMaxLength(255);
            Property(t => t.CutOff).HasColumnName("CutOff").HasColumnOrder(30);
            Property(t => t.BandpassCorrectedState).HasColumnName("BandpassCorrectedState").HasColumnOrder(31);

            // Ignored helpers
            Ignore(t => t.StdIlluminant);
            // This map ignores only StdIlluminant, StdObserver, SpecularType and
            // SpectrumAdjustmentMode. Unlike JobConditionMap, it does not ignore GeometryType or
            // InstrumentType.
            Ignore(t => t.StdObserver);
            Ignore(t => t.SpecularType);
            Ignore(t => t.SpectrumAdjustmentMode);
        }
    }
}
