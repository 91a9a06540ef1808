/*
 * Maps the ExpertOption_ExpertKey join table, which pairs an expert option with an expert key.
 * Each row carries two nullable foreign keys into the schema given to the constructor.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;


// ReSharper disable once CheckNamespace
namespace Selratia.Persistence.Ef6Persistence.Mapping
{

// ReSharper disable once PartialTypeWithSinglePart
	public class ExpertOption_ExpertKeyMap : EntityTypeConfiguration<ExpertOption_ExpertKey>
	{
		// ReSharper disable PossiblyMistakenUseOfParamsMethod
		public ExpertOption_ExpertKeyMap(string dbSchema)
		{
			HasKey(t => t.Oid);
			// table & column mappings
			ToTable("ExpertOption_ExpertKey", dbSchema);
			Property( t => t.Oid ).HasColumnName( "ExpertOption_ExpertKey_OID" );
			Property( t => t.ExpertOptionOid ).HasColumnName( "ExpertOption_OID" );
			// ExpertKeyOid backs the ExpertKey relationship below, and ExpertOptionOid backs the
			// ExpertOption one.
			Property( t => t.ExpertKeyOid ).HasColumnName( "ExpertKey_OID" );
			Ignore(t => t.TrackingState);
			Ignore( t => t.ModifiedProperties );
			// Relationships
			HasOptional( t => t.ExpertKey)
				.WithMany( d => d.ExpertOption_ExpertKey)
				.HasForeignKey( d => d.ExpertKeyOid );
			// Both links are optional, so either foreign key may be null. ExpertKey and
			// ExpertOption each list the rows in their own ExpertOption_ExpertKey collection.
			HasOptional( t => t.ExpertOption)
				.WithMany( d => d.ExpertOption_ExpertKey)
				.HasForeignKey( d => d.ExpertOptionOid );

		}
        // ReSharper restore PossiblyMistakenUseOfParamsMethod
    }
}
