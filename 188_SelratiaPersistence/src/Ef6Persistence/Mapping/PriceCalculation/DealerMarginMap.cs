/*
 * Maps DealerMargin to its table in the given schema with a name, two decimal margins and its
 * user-group links.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class DealerMarginMap : EntityTypeConfiguration<DealerMargin>
    {
        public DealerMarginMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("DealerMargin", dbSchema);

            this.Property(t => t.Name)
                .HasColumnName("Name")
                .HasMaxLength(255);

            // Precision 19, scale 9 allows up to 10 digits before the point and 9 after, so 0.25
            // is stored as 0.250000000.
            this.Property(t => t.MarginBaseMaterial)
                .HasColumnName("MarginBaseMaterial")
                .HasPrecision(19, 9);

            this.Property(t => t.MarginPastes)
                .HasColumnName("MarginPastes")
                .HasPrecision(19, 9);

            // This is the same relationship as in DealerMarginColibriUserGroupMap; keep both sides
            // in step.
            this.HasMany(p => p.ExternalUserGroups)
                .WithRequired(p => p.DealerMargin)
                .HasForeignKey(q => q.DealerMarginOid);
        }
    }
}
