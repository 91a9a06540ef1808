/*
 * Maps CanPrice entities onto the CanPrice table in the schema passed to the constructor, so that
 * each price row must belong to exactly one price list whose CanPrices collection holds it.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class CanPriceMap : EntityTypeConfiguration<CanPrice>
    {
        public CanPriceMap(string dbSchema)
        {
            //Primary Key
            this.HasKey(t => t.Oid);

            //Table & Column Mappings
            this.ToTable("CanPrice",dbSchema);
            this.Property(t => t.PriceListOid).HasColumnName("PriceListOid");
            this.Property(t => t.CanReferenceOid).HasColumnName("CanReferenceOid");
            // Precision 19 with scale 9 allows ten digits before the decimal point and nine after,
            // for example 1234567890.123456789.
            this.Property(t => t.Price).HasColumnName("Price")
                .HasPrecision(19, 9);

            //Relationship
            this.HasRequired(p => p.PriceList).WithMany(b => b.CanPrices).HasForeignKey(f => f.PriceListOid);
        }
    }
}
