/*
 * Maps the AbsorbencyDefinition entity onto the AbsorbencyDefinition table in the schema passed to
 * the constructor. It uses Oid as the key and ties each row to exactly one colorant set and one
 * substrate through required foreign keys.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class AbsorbencyDefinitionMap : EntityTypeConfiguration<AbsorbencyDefinition>
	{
		public AbsorbencyDefinitionMap(string dbSchema)
		{
			HasKey(t => t.Oid);
		
			Property(t => t.Oid).HasColumnName("Oid").HasColumnOrder(0);
			Property(t => t.Name).HasColumnName("Name").HasMaxLength(255).HasColumnOrder(2);
			Property(t => t.Factor).HasColumnName("Factor").HasColumnOrder(3);
			// The SelratiaUser property is stored in a column named ColibriUser, so queries and
			// scripts must use that column name.
			Property(t => t.SelratiaUser).HasColumnName("ColibriUser").HasMaxLength(255).HasColumnOrder(4);
			Property(t => t.CreationDate).HasColumnName("CreationDate").HasColumnOrder(5);
			Property(t => t.ModificationDate).HasColumnName("ModificationDate").HasColumnOrder(6);
			Property(t => t.ColorantSetOid).HasColumnName("ColorantSetOid").HasColumnOrder(7);
			Property(t => t.SubstrateOid).HasColumnName("SubstrateOid").HasColumnOrder(8);
		
			ToTable("AbsorbencyDefinition", dbSchema);

			// Foreign keys
			HasRequired(t => t.ColorantSet).WithMany(cs => cs.AbsorbencyDefinitions)
			    .HasForeignKey(td => td.ColorantSetOid);
			HasRequired(t => t.Substrate).WithMany(cs => cs.AbsorbencyDefinitions)
			    .HasForeignKey(td => td.SubstrateOid);

			// TrackingState and ModifiedProperties are left unmapped, so they never become
			// columns.
			Ignore(t => t.TrackingState);
			Ignore(t => t.ModifiedProperties);
		}
	}
}
