/*
 * Configures how Entity Framework 6 stores JobMeasurementEvaluation entities: the table and
 * schema, the primary key, a column name, position and sometimes a maximum length for each
 * persisted property, which properties get no column, and the two relationships the entity takes
 * part in. All of it runs in the constructor, so the schema must be known when the model is built,
 * and the instance has to be registered with the model builder for any of it to apply. The link to
 * JobMeasurement is declared here and again in JobMeasurementMap, so both declarations have to
 * describe the same relationship.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.SpectrumAdjustmentMode;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobMeasurementEvaluationMap : EntityTypeConfiguration<JobMeasurementEvaluation>
    {
        /// <summary>
        /// dbSchema goes straight to ToTable, so the same mapping can place the table in whichever
        /// schema the caller picks.
        /// </summary>
        public JobMeasurementEvaluationMap(string dbSchema)
        {
            HasKey(me=>me.Oid);
            ToTable("JobMeasurementEvaluation", dbSchema);

            // Column orders run from 0 for Oid up to 43 for BandpassCorrectedState with no gaps,
            // so a newly mapped property would take 44 to keep generated table columns in
            // sequence.
            Property(me=>me.Oid).HasColumnName("Oid").HasColumnOrder(0);
            Property(me=>me.JobMeasurementOid).HasColumnName("JobMeasurementOid").HasColumnOrder(1);
            Property(me => me.StdIlluminantEnum).HasColumnName("StdIlluminantEnum")
                .HasColumnOrder(2);
            Property(me => me.StdObserverEnum).HasColumnName("StdObserverEnum")
                .HasColumnOrder(3);
            Property(me => me.SpecularTypeEnum).HasColumnName("SpecularTypeEnum")
                .HasColumnOrder(4);
            Property(me => me.Geometry).HasColumnName("Geometry")
                .HasMaxLength(30).HasColumnOrder(5);
            // The property is named InstrumentTypeId but its column is InstrumentType, so
            // hand-written SQL against this table must use the column name.
            Property(me => me.InstrumentTypeId).HasColumnName("InstrumentType")
                .HasMaxLength(250).HasColumnOrder(6);
            Property(me => me.InstrumentSerialNumber).HasColumnName("InstrumentSerialNumber")
                .HasMaxLength(250).HasColumnOrder(7);

            Property(me => me.AngleSequence).HasColumnName("AngleSequence")
                .HasColumnOrder(8);
            Property(me => me.InstrumentFactor).HasColumnName("InstrumentFactor")
                .HasColumnOrder(9);
            Property(me => me.InstrumentOffset).HasColumnName("InstrumentOffset")
                .HasColumnOrder(10);
            Property(me => me.ApplySaunderson).HasColumnName("ApplySaunderson")
                .HasColumnOrder(11);
            Property(me => me.ColorQualityOid).HasColumnName("ColorQualityOid")
                .HasColumnOrder(12);
            
            // Both encrypted spectral blobs share a 2000 limit, so any encoded spectrum has to fit
            // within that length to be stored.
            Property(me => me.SpectralDataEncryptedBlob).HasColumnName("SpectralDataEncryptedBlob")
                .HasMaxLength(2000).HasColumnOrder(13);
            Property(me => me.OverblackSpectralDataEncryptedBlob).HasColumnName("OverblackSpectralDataEncryptedBlob")
                .HasMaxLength(2000).HasColumnOrder(14);

            Property(me => me.Passed).HasColumnName("Passed")
                .HasColumnOrder(15);
            Property(me => me.Score).HasColumnName("Score")
                .HasColumnOrder(16);
            Property(me => me.CreationDate).HasColumnName("CreationDate")
                .HasColumnOrder(17);
            Property(me => me.CreationDate).HasColumnName("CreationDate")
                .HasColumnOrder(17);

            Property(me => me.SequenceOid).HasColumnName("SequenceOid")
                .HasColumnOrder(18);
            Property(me => me.ConditionOid).HasColumnName("ConditionOid")
                .HasColumnOrder(19);

            Property(me => me.CieL).HasColumnName("CieL")
                .HasColumnOrder(20);
            Property(me => me.CieA).HasColumnName("CieA")
                .HasColumnOrder(21);
            Property(me => me.CieB).HasColumnName("CieB")
                .HasColumnOrder(22);
            Property(me => me.DeltaE).HasColumnName("DeltaE")
                .HasColumnOrder(23);
            Property(me => me.DeltaE00).HasColumnName("DeltaE00")
                .HasColumnOrder(24);
            Property(me => me.DeltaECmc).HasColumnName("DeltaECmc")
                .HasColumnOrder(25);
            Property(me => me.StrengthRelated).HasColumnName("StrengthRelated")
                .HasColumnOrder(26);

            // ColorPreview, FilterTypeId and Aperture are the other length-limited columns;
            // properties without HasMaxLength keep whatever size EF's conventions give their type.
            Property(me => me.ColorPreview).HasColumnName("ColorPreview").HasColumnOrder(27).HasMaxLength(2000);
            Property(t => t.SpectrumAdjustmentModeEnum).HasColumnName("SpectrumAdjustmentModeEnum").HasColumnOrder(28);
            Property(t => t.SubtractGlossStd).HasColumnName("SubtractGlossStd").HasColumnOrder(29);
            Property(t => t.GlossSubtractionStd).HasColumnName("GlossSubtractionStd").HasColumnOrder(30);
            Property(t => t.SubtractGlossSample).HasColumnName("SubtractGlossSample").HasColumnOrder(31);
            Property(t => t.GlossSubtractionSample).HasColumnName("GlossSubtractionSample").HasColumnOrder(32);

            Property(jse => jse.FilterTypeId).HasColumnName("FilterTypeId").HasColumnOrder(33).HasMaxLength(255);
            Property(jse => jse.SpectrumFormatEnum).HasColumnName("SpectrumFormatEnum").HasColumnOrder(34);
            Property(jse => jse.PassedIndex).HasColumnName("PassedIndex").HasColumnOrder(35);
            Property(jse => jse.Strength).HasColumnName("Strength").HasColumnOrder(36);
            Property(jse => jse.AdjustedDeltaE00).HasColumnName("AdjustedDeltaE00").HasColumnOrder(37);
            Property(jse => jse.AdjustedDeltaECmc).HasColumnName("AdjustedDeltaECmc").HasColumnOrder(38);
            Property(jse => jse.DeltaL).HasColumnName("DeltaL").HasColumnOrder(39);
            Property(t => t.Aperture).HasColumnName("Aperture").HasColumnOrder(40).HasMaxLength(255);
            Property(t => t.CutOff).HasColumnName("CutOff").HasColumnOrder(41);
            Property(t => t.TargetDowntimeHours).HasColumnName("TargetDowntimeHours").HasColumnOrder(42);
            Property(t => t.BandpassCorrectedState).HasColumnName("BandpassCorrectedState").HasColumnOrder(43);

            // EF neither writes nor reads these six members; only the mapped members, such as
            // StdIlluminantEnum, SpecularTypeEnum, SpectrumAdjustmentModeEnum and the encrypted
            // spectral blobs, reach the table.
            Ignore(measurementEvaluation => measurementEvaluation.StdIlluminant);
            Ignore(measurementEvaluation => measurementEvaluation.StdObserver);
            Ignore(measurementEvaluation => measurementEvaluation.SpectralData);
            Ignore(measurementEvaluation => measurementEvaluation.OverblackSpectralData);
            Ignore(me => me.SpecularType);
            Ignore(me => me.SpectrumAdjustmentMode);


            // Each limit belongs to exactly one evaluation, whose key it carries in
            // JobMeasurementEvaluationOid; because the limit side is required, a limit cannot be
            // saved without an evaluation.
            this.HasMany(measurementEvaluation => measurementEvaluation.Limits)
                .WithRequired(qcTargetLimit=>qcTargetLimit.JobMeasurementEvaluation)
                .HasForeignKey(qcTargetLimit => qcTargetLimit.JobMeasurementEvaluationOid);

            // This is the relationship from the HasMany in JobMeasurementMap, seen from the other
            // end: every evaluation needs a JobMeasurement, found through JobMeasurementOid. If
            // the multiplicity or the key changes, both declarations must change together.
            HasRequired(measurementEvaluation => measurementEvaluation.JobMeasurement)
                .WithMany(jobMeasurement => jobMeasurement.JobMeasurementEvaluations)
                .HasForeignKey(measurementEvaluation=>measurementEvaluation.JobMeasurementOid);

        }
    }
}
