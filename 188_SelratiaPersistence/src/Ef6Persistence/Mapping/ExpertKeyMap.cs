/*
 * Maps ExpertKey entities to the ExpertKey table in the given schema, setting the column names and
 * text length limits.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

// ReSharper disable once CheckNamespace
namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	// ReSharper disable once PartialTypeWithSinglePart
	public class ExpertKeyMap : EntityTypeConfiguration<ExpertKey>
	{
		// ReSharper disable PossiblyMistakenUseOfParamsMethod
		public ExpertKeyMap(string dbSchema)
		{
			HasKey(t => t.Oid);
			// Required and at most 50 characters, so EF rejects a null or longer value on save.
			Property(t => t.ExpertKey1).IsRequired().HasMaxLength(50);
			Property(t => t.Memo).HasMaxLength(2000);
			// table & column mappings
			ToTable("ExpertKey", dbSchema);
			Property( t => t.Oid ).HasColumnName( "ExpertKey_OID" );
			// The property is named ExpertKey1 yet stored in column ExpertKey, because a C# member
			// cannot share its enclosing class's name.
			Property( t => t.ExpertKey1 ).HasColumnName( "ExpertKey" );
			Property( t => t.LimitKind ).HasColumnName( "LimitKind" );
			Property( t => t.DefaultValue ).HasColumnName( "DefaultValue" );
			Property( t => t.Memo ).HasColumnName( "Memo" );
			// Ignored so that EF looks for no column for it.
			Ignore(t => t.TrackingState);
			Ignore( t => t.ModifiedProperties );
		}
        // ReSharper restore PossiblyMistakenUseOfParamsMethod
    }
}
