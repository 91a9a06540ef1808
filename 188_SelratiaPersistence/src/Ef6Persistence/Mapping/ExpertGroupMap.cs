using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

// ReSharper disable once CheckNamespace
namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	// ReSharper disable once PartialTypeWithSinglePart
	public class ExpertGroupMap : EntityTypeConfiguration<ExpertGroup>
	{
		// ReSharper disable PossiblyMistakenUseOfParamsMethod
		public ExpertGroupMap(string dbSchema)
		{
			// Name allows at most 255 characters and Info at most 2000; EF validation rejects
			// longer strings before any SQL is sent.
			HasKey(t => t.Oid);
			Property(t => t.Name).HasMaxLength(255);
			Property(t => t.Info).HasMaxLength(2000);
			// table & column mappings
			ToTable("ExpertGroup", dbSchema);
			Property( t => t.Oid ).HasColumnName( "ExpertGroup_OID" );
			Property( t => t.Name ).HasColumnName( "Name" );
			Property( t => t.Info ).HasColumnName( "Info" );
			// These members have no columns; without Ignore, EF would expect columns for them in
			// ExpertGroup.
			Ignore(t => t.TrackingState);
			Ignore( t => t.ModifiedProperties );

		}
        // ReSharper restore PossiblyMistakenUseOfParamsMethod
    }
}
