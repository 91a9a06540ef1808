/*
 * Maps DealerMarginColibriUserGroup rows to their table in the given schema. Each row links one
 * DealerMargin to a ColibriUserGroupOid value.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class DealerMarginColibriUserGroupMap : EntityTypeConfiguration<DealerMarginColibriUserGroup>
    {
        public DealerMarginColibriUserGroupMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("DealerMarginColibriUserGroup", dbSchema);

            this.Property(t => t.DealerMarginOid)
                .HasColumnName("DealerMarginOid");

            // Only the key value is mapped; no navigation to a user group entity is configured
            // here.
            this.Property(t => t.ColibriUserGroupOid)
                .HasColumnName("ColibriUserGroupOid");

            // Required, so DealerMarginOid cannot be null; this mirrors DealerMarginMap.
            this.HasRequired(p => p.DealerMargin)
                .WithMany(q => q.ExternalUserGroups)
                .HasForeignKey(q => q.DealerMarginOid);
        }
    }
}
