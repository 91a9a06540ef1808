/*
 * Maps PriceList to its table in the given schema. Four one-to-many collections hang off it:
 * user-group links, DataByColorantSet rows, ingredient prices and can prices. Each child requires
 * a PriceList through its PriceListOid column.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class PriceListMap : EntityTypeConfiguration<PriceList>
    {
        public PriceListMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("PriceList", dbSchema);


            this.Property(t => t.Name)
                .HasColumnName("Name")
                .HasMaxLength(255);

            this.Property(t => t.LabelIfIngredientPriceIsUsed)
                .HasColumnName("LabelIfIngredientPriceIsUsed")
                .HasMaxLength(255);

            this.Property(t => t.PriceCurrencyLabel)
                .HasColumnName("PriceCurrencyLabel")
                .HasMaxLength(255);

            this.Property(t => t.CalculationAlgorithmEnum)
                .HasColumnName("CalculationAlgorithmEnum");

            this.Property(t => t.QuantityUnit)
                .HasColumnName("QuantityUnit");

            // The first three relationships are also declared from the child side, in
            // PriceListColibriUserGroupMap, DataByColorantSetMap and IngredientPriceMap, and must
            // match those declarations.
            this.HasMany(p => p.ExternalUserGroups)
                .WithRequired(p => p.PriceList)
                .HasForeignKey(q => q.PriceListOid);

            this.HasMany(p => p.DataByColorantSet)
                .WithRequired(p => p.PriceList)
                .HasForeignKey(q => q.PriceListOid);

            this.HasMany(p => p.IngredientPrices)
                .WithRequired(p => p.PriceList)
                .HasForeignKey(q => q.PriceListOid);

            // CanPriceMap declares no relationship, so this is the only place the
            // CanPrice-to-PriceList link is configured.
            this.HasMany(p => p.CanPrices)
                .WithRequired(p => p.PriceList)
                .HasForeignKey(q => q.PriceListOid);
        }
    }
}
