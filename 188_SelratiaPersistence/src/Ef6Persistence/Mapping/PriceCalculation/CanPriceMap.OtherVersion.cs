/*
 * Maps CanPrice to the CanPrice table of the given schema, keyed by Oid. Its required link to
 * PriceList through PriceListOid is configured from the PriceList side, in PriceListMap.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class CanPriceMap : EntityTypeConfiguration<CanPrice>
    {
        public CanPriceMap(string dbSchema)
        {
            this.ToTable("CanPrice", dbSchema);
            this.HasKey(t => t.Oid);

            // Here the column name differs from the property name.
            this.Property(t => t.PackSizeOid).HasColumnName("PackSize");
            this.Property(t => t.PriceListOid).HasColumnName("PriceListOid");
            // These four get the convention column name, equal to the property name.
            this.Property(t => t.CanPriceFormulationLabel);
            this.Property(t => t.CanIdentifierLabel);
            this.Property(t => t.AdditionalPrice);
            this.Property(t => t.TotalPrice);
        }
    }
}
