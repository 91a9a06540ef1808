/*
 * Maps ColorantSet_ExpertGroup, the link between a colorant set and an expert group, to its table
 * with a surrogate Oid key.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	public class ColorantSet_ExpertGroupMap : EntityTypeConfiguration<ColorantSet_ExpertGroup>
	{
		public ColorantSet_ExpertGroupMap(string dbSchema)
		{
			this.HasKey(t => t.Oid);
			this.ToTable("ColorantSet_ExpertGroup",dbSchema);
			this.Property(t => t.Oid).HasColumnName("ColorantSet_ExpertGroup_OID");
			this.Property(t => t.ColorantSetOid).HasColumnName("ColorantSet_OID");
			this.Property(t => t.ExpertGroupOid).HasColumnName("ExpertGroup_OID");
			this.Ignore(t => t.TrackingState);
			this.Ignore(t =>t.ModifiedProperties);
			// Unlike the user-group link maps, both relations here are optional, so a link row may
			// be saved without a colorant set or without an expert group.
			this.HasOptional(t => t.ColorantSet)
				.WithMany(t => t.ColorantSetExpertGroup)
				.HasForeignKey(d => d.ColorantSetOid);
			this.HasOptional(t => t.ExpertGroup)
				.WithMany(t => t.ColorantSet_ExpertGroup)
				.HasForeignKey(d => d.ExpertGroupOid);
		}
	}
}
