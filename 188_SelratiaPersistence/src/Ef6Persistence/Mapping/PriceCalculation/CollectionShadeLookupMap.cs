/*
 * Maps CollectionShadeLookup entities onto the CollectionShadeLookup table of the given schema.
 * Each row must belong to one DataByColorantSet, whose CollectionShadeLookups collection lists it,
 * and carries a price group id along with collection and shade text.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation
{
    public class CollectionShadeLookupMap : EntityTypeConfiguration<CollectionShadeLookup>
    {
        public CollectionShadeLookupMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            //Table & Column Mappings
            this.ToTable("CollectionShadeLookup",dbSchema);
            this.Property(t => t.DataByColorantSetOid).HasColumnName("DataByColorantSetOid");
            // PriceGroupOid is mapped only as a plain column, because this map configures no
            // navigation or relationship for it.
            this.Property(t => t.PriceGroupOid).HasColumnName("PriceGroupOid");
        
            // Both the collection and the shade text columns are limited to 255 characters.
            this.Property(t => t.Collection).HasColumnName("Collection").HasMaxLength(255);
            this.Property(t => t.Shade).HasColumnName("Shade").HasMaxLength(255);          

            //Relationship
            this.HasRequired(p => p.DataByColorantSet).WithMany(b => b.CollectionShadeLookups).HasForeignKey(f => f.DataByColorantSetOid);
      
        }
    }
}
