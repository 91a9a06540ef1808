/*
 * Maps DataByColorantSet to its table in the given schema. PriceGroup, PriceRangeLookup and
 * CollectionShadeLookup rows each require one DataByColorantSet through DataByColorantSetOid, and
 * each DataByColorantSet requires one PriceList through PriceListOid.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class DataByColorantSetMap : EntityTypeConfiguration<DataByColorantSet>
    {
        public DataByColorantSetMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("DataByColorantSet", dbSchema);

            this.Property(t => t.ColorantSetOid)
                .HasColumnName("ColorantSetOid");

            // These relationships repeat those declared in PriceGroupMap, PriceRangeLookupMap and
            // CollectionShadeLookupMap. A change here needs the matching change there.
            this.HasMany(p => p.PriceGroups)
                .WithRequired(p => p.DataByColorantSet)
                .HasForeignKey(q => q.DataByColorantSetOid);

            this.HasMany(p => p.PriceRangeLookups)
                .WithRequired(p => p.DataByColorantSet)
                .HasForeignKey(q => q.DataByColorantSetOid);

            this.HasMany(p => p.CollectionShadeLookups)
                .WithRequired(p => p.DataByColorantSet)
                .HasForeignKey(q => q.DataByColorantSetOid);

            this.HasRequired(p => p.PriceList)
                .WithMany(q => q.DataByColorantSet)
                .HasForeignKey(q => q.PriceListOid);
        }
    }
}
