using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

// ReSharper disable once CheckNamespace
namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	// ReSharper disable once PartialTypeWithSinglePart
	public class ExpertOptionMap : EntityTypeConfiguration<ExpertOption>
	{
		// ReSharper disable PossiblyMistakenUseOfParamsMethod
		public ExpertOptionMap(string dbSchema)
		{
			// Name and Info have the same 255 and 2000 limits as in ExpertGroup.
			HasKey(t => t.Oid);
			Property(t => t.Name).HasMaxLength(255);
			Property(t => t.Info).HasMaxLength(2000);
			// table & column mappings
			ToTable("ExpertOption", dbSchema);
			Property( t => t.Oid ).HasColumnName( "ExpertOption_OID" );
			Property( t => t.Name ).HasColumnName( "Name" );
			Property( t => t.Info ).HasColumnName( "Info" );
			// Not persisted; no columns exist for the change-tracking members.
			Ignore(t => t.TrackingState);
			Ignore( t => t.ModifiedProperties );
		}
        // ReSharper restore PossiblyMistakenUseOfParamsMethod
    }
}
