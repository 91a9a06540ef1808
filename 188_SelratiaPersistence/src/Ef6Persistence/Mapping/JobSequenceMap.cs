/*
 * Maps JobSequence into the JobSequence table of the given schema, fixing the names and positions
 * of four columns and leaving everything else to EF6 conventions.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping;

public class JobSequenceMap : EntityTypeConfiguration<JobSequence>
{
    public JobSequenceMap(String dbSchema)
    {
        ToTable( "JobSequence", dbSchema );

        // Positions begin at 4, and positions 0 to 3 are not assigned in this map.
        Property( t => t.Sequence ).HasColumnName( "Sequence" ).HasColumnOrder( 4 );
        Property( t => t.ColorQualityOid ).HasColumnName("ColorQualityOid").HasColumnOrder(5);
        Property( t => t.State ).HasColumnName("State").HasColumnOrder(6);
        Property( t => t.Memo ).HasColumnName("Memo").HasColumnOrder(7);
    }
}
