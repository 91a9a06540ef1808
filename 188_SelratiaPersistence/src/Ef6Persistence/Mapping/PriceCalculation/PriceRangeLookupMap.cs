/*
 * Maps PriceRangeLookup rows to their table in the given schema. Each row holds a RangeFrom to
 * RangeTo span with a PriceGroupOid and belongs to one DataByColorantSet.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class PriceRangeLookupMap : EntityTypeConfiguration<PriceRangeLookup>
    {
        public PriceRangeLookupMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("PriceRangeLookup", dbSchema);

            this.Property(t => t.DataByColorantSetOid)
                .HasColumnName("DataByColorantSetOid");

            // PriceGroupOid is mapped as a plain column; this map configures no relationship from
            // it to PriceGroup.
            this.Property(t => t.PriceGroupOid)
                .HasColumnName("PriceGroupOid");

            this.Property(t => t.RangeFrom)
                .HasColumnName("RangeFrom");

            this.Property(t => t.RangeTo)
                .HasColumnName("RangeTo");

            // This is the same required link as declared in DataByColorantSetMap; keep both in
            // step.
            this.HasRequired(p => p.DataByColorantSet)
                .WithMany(q => q.PriceRangeLookups)
                .HasForeignKey(q => q.DataByColorantSetOid);
        }
    }
}
