/*
 * Maps CollectionShadeLookup rows to their table in the given schema, tying each row to exactly
 * one DataByColorantSet.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class CollectionShadeLookupMap : EntityTypeConfiguration<CollectionShadeLookup>
    {
        public CollectionShadeLookupMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("CollectionShadeLookup", dbSchema);

            this.Property(t => t.DataByColorantSetOid)
                .HasColumnName("DataByColorantSetOid");

            this.Property(t => t.FormulationName)
                .HasColumnName("FormulationName")
                .HasMaxLength(255);

            // Required link, so DataByColorantSetOid cannot be null. DataByColorantSetMap declares
            // the same relationship, so both declarations must stay identical.
            this.HasRequired(p => p.DataByColorantSet)
                .WithMany(p => p.CollectionShadeLookups)
                .HasForeignKey(q => q.DataByColorantSetOid);
        }
    }
}
