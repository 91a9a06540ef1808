/*
 * Maps PriceGroup rows, each a name with a decimal price, to their table in the given schema. Each
 * row belongs to one DataByColorantSet.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class PriceGroupMap : EntityTypeConfiguration<PriceGroup>
    {
        public PriceGroupMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("PriceGroup", dbSchema);

            this.Property(t => t.Name)
                .HasColumnName("Name")
                .HasMaxLength(255);

            this.Property(t => t.DataByColorantSetOid)
                .HasColumnName("DataByColorantSetOid");

            // decimal(19,9) allows 10 integer digits and 9 decimal places; for example, 3.5 is
            // stored as 3.500000000.
            this.Property(t => t.Price)
                .HasColumnName("Price")
                .HasPrecision(19, 9);

            // Required link that repeats the declaration in DataByColorantSetMap; keep both
            // identical.
            this.HasRequired(p => p.DataByColorantSet)
                .WithMany(q => q.PriceGroups)
                .HasForeignKey(q => q.DataByColorantSetOid);
        }
    }
}
