/*
 * Configures how Entity Framework 6 stores JobSequenceEvaluation in the JobSequenceEvaluation
 * table of the given schema, keyed by Oid, with twenty-six columns whose names match their
 * properties and whose positions run from 0 to 25. The properties whose names end in Enum are
 * persisted, while StdIlluminant, StdObserver, SpecularType, SpectrumAdjustmentMode and
 * AttributeContext are left out of the model. Each evaluation must point at a JobSequence through
 * JobSequenceOid, and deleting a sequence does not cascade to its evaluations.
 */
using System;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping;

public class JobSequenceEvaluationMap : EntityTypeConfiguration<JobSequenceEvaluation>
{
    public JobSequenceEvaluationMap(String dbSchema)
    {
        // HasKey is called before ToTable, but the order does not matter because EF6 collects the
        // whole configuration before it builds the model.
        HasKey( jse => jse.Oid );
        ToTable( "JobSequenceEvaluation", dbSchema );

        Property( jse => jse.Oid ).HasColumnName( "Oid" ).HasColumnOrder( 0 );
        Property( jse => jse.JobSequenceOid ).HasColumnName( "JobSequenceOid" ).HasColumnOrder( 1 );
        Property( jse => jse.ConditionOid ).HasColumnName( "ConditionOid" ).HasColumnOrder( 2 );
        // Explicit type arguments pick the value-type Property overload here, as they also do for
        // SpectrumFormatEnum and BandpassCorrectedState further down.
        Property<StdIlluminantEnum>( jse => jse.StdIlluminantEnum ).HasColumnName( "StdIlluminantEnum" ).HasColumnOrder( 3 );
        Property<StdObserverEnum>( jse => jse.StdObserverEnum ).HasColumnName( "StdObserverEnum" ).HasColumnOrder( 4 );
        Property<ColorQualitySpecularTypeEnum>( jse => jse.SpecularTypeEnum ).HasColumnName( "SpecularTypeEnum" ).HasColumnOrder( 5 );
        // Geometry, InstrumentTypeId, InstrumentSerialNumber, FilterTypeId and Aperture are each
        // capped at a maximum length of 255.
        Property( jse => jse.Geometry ).HasColumnName( "Geometry" ).HasColumnOrder( 6 ).HasMaxLength( 255 );
        Property( jse => jse.InstrumentTypeId ).HasColumnName( "InstrumentTypeId" ).HasColumnOrder( 7 ).HasMaxLength( 255 );
        Property( jse => jse.InstrumentSerialNumber ).HasColumnName( "InstrumentSerialNumber" ).HasColumnOrder( 8 ).HasMaxLength( 255 );
        Property( jse => jse.AngleSequence ).HasColumnName( "AngleSequence" ).HasColumnOrder( 9 );
        Property( jse => jse.InstrumentFactor ).HasColumnName( "InstrumentFactor" ).HasColumnOrder( 10 );
        Property( jse => jse.InstrumentOffset ).HasColumnName( "InstrumentOffset" ).HasColumnOrder( 11 );
        Property( jse => jse.ApplySaunderson ).HasColumnName( "ApplySaunderson" ).HasColumnOrder( 12 );
        Property( jse => jse.Passed ).HasColumnName( "Passed" ).HasColumnOrder( 13 );
        Property( jse => jse.Score ).HasColumnName( "Score" ).HasColumnOrder( 14 );
        Property( jse => jse.CreationDate ).HasColumnName( "CreationDate" ).HasColumnOrder( 15 );

        // The second group continues the column positions from 16 through 25, covering spectrum
        // adjustment, gloss subtraction, filter, aperture, cut-off, spectrum format and bandpass
        // state.
        Property( t => t.SpectrumAdjustmentModeEnum ).HasColumnName( "SpectrumAdjustmentModeEnum" ).HasColumnOrder( 16 );
        Property( t => t.SubtractGlossStd ).HasColumnName( "SubtractGlossStd" ).HasColumnOrder( 17 );
        Property( t => t.GlossSubtractionStd ).HasColumnName( "GlossSubtractionStd" ).HasColumnOrder( 18 );
        Property( t => t.SubtractGlossSample ).HasColumnName( "SubtractGlossSample" ).HasColumnOrder( 19 );
        Property( t => t.GlossSubtractionSample ).HasColumnName( "GlossSubtractionSample" ).HasColumnOrder( 20 );
        Property( t => t.FilterTypeId ).HasColumnName( "FilterTypeId" ).HasColumnOrder( 21 )
            .HasMaxLength( 255 );
        Property( t => t.Aperture ).HasColumnName( "Aperture" ).HasColumnOrder( 22 )
            .HasMaxLength( 255 );
        Property( t => t.CutOff ).HasColumnName( "CutOff" ).HasColumnOrder( 23 );
        Property<SpectrumFormatEnum>( t => t.SpectrumFormatEnum ).HasColumnName( "SpectrumFormatEnum" ).HasColumnOrder( 24 );
        Property<ColorQualityBandpassCorrectedState>( t => t.BandpassCorrectedState ).HasColumnName( "BandpassCorrectedState" ).HasColumnOrder( 25 );

        // Only the Enum-suffixed counterparts of these properties reach the database. These
        // properties and AttributeContext exist on the entity but are not mapped, so anything they
        // hold does not survive a save and reload.
        Ignore( jse => jse.AttributeContext );
        Ignore( jse => jse.StdIlluminant );
        Ignore( jse => jse.StdObserver );
        Ignore( jse => jse.SpecularType );
        Ignore( jse => jse.SpectrumAdjustmentMode );

        // This required many-to-one to JobSequence matches its JobSequenceEvaluations collection.
        // WillCascadeOnDelete(false) overrides EF6's default cascade for required relationships,
        // so a JobSequence cannot be deleted while its evaluations still exist.
        HasRequired( jobSequenceEvaluation => jobSequenceEvaluation.JobSequence ).WithMany( jobSequence => jobSequence.JobSequenceEvaluations )
            .HasForeignKey(jobSequenceEvaluation => jobSequenceEvaluation.JobSequenceOid).WillCascadeOnDelete( false );
    }
}
