/*
 * Maps IngredientPrice rows, each a product code with a decimal price, to their table in the given
 * schema. Each row belongs to one PriceList.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class IngredientPriceMap : EntityTypeConfiguration<IngredientPrice>
    {
        public IngredientPriceMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("IngredientPrice", dbSchema);


            this.Property(t => t.PriceListOid)
                .HasColumnName("PriceListOid");

            this.Property(t => t.ProductCode)
                .HasColumnName("ProductCode")
                .HasMaxLength(255);

            // decimal(19,9) keeps at most 9 decimal places and 10 integer digits.
            this.Property(t => t.Price)
                .HasColumnName("Price")
                .HasPrecision(19, 9);

            // Required, so PriceListOid must name an existing PriceList. PriceListMap declares the
            // same link.
            this.HasRequired(p => p.PriceList)
                .WithMany(q => q.IngredientPrices)
                .HasForeignKey(q => q.PriceListOid);
        }
    }
}
