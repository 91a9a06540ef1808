/*
 * Maps the ExpertGroup_ExpertOption join table. Each row links one expert group to one expert
 * option through two nullable foreign keys, and the table lives in the schema passed to the
 * constructor.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

// ReSharper disable once CheckNamespace
namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	// ReSharper disable once PartialTypeWithSinglePart
	public class ExpertGroup_ExpertOptionMap : EntityTypeConfiguration<ExpertGroup_ExpertOption>
	{
		// ReSharper disable PossiblyMistakenUseOfParamsMethod
		public ExpertGroup_ExpertOptionMap(string dbSchema)
		{
			HasKey(t => t.Oid);
			 // table & column mappings
			ToTable("ExpertGroup_ExpertOption", dbSchema);
			Property( t => t.Oid ).HasColumnName( "ExpertGroup_ExpertOption_OID" );
			// The column names keep the _OID suffix and the property names drop it. Any new
			// foreign key mapped here must follow the same pairing.
			Property( t => t.ExpertGroupOid ).HasColumnName( "ExpertGroup_OID" );
			Property( t => t.ExpertOptionOid ).HasColumnName( "ExpertOption_OID" );
			Ignore(t => t.TrackingState);
			Ignore( t => t.ModifiedProperties );

			// Relationships
			HasOptional( t => t.ExpertGroup)
				.WithMany( d => d.ExpertGroup_ExpertOption)
				.HasForeignKey( d => d.ExpertGroupOid );

			// Like the group link above, this link is optional, so ExpertOptionOid may be null.
			// Both ends expose the rows through a collection named ExpertGroup_ExpertOption.
			HasOptional( t => t.ExpertOption)
				.WithMany( d => d.ExpertGroup_ExpertOption)
				.HasForeignKey( d => d.ExpertOptionOid );


		}
        // ReSharper restore PossiblyMistakenUseOfParamsMethod
    }
}
