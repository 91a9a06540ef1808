/*
 * Maps PriceListColibriUserGroup rows to their table in the given schema. Each row links one
 * PriceList to a ColibriUserGroupOid value.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class PriceListColibriUserGroupMap : EntityTypeConfiguration<PriceListColibriUserGroup>
    {
        public PriceListColibriUserGroupMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("PriceListColibriUserGroup", dbSchema);

            this.Property(t => t.PriceListOid)
                .HasColumnName("PriceListOid");

            // This is a plain column; no navigation or foreign key to a user group entity is
            // configured.
            this.Property(t => t.ColibriUserGroupOid)
                .HasColumnName("ColibriUserGroupOid");

            // Required, so PriceListOid cannot be null; this mirrors PriceListMap.
            this.HasRequired(p => p.PriceList)
                .WithMany(q => q.ExternalUserGroups)
                .HasForeignKey(q => q.PriceListOid);
        }
    }
}
