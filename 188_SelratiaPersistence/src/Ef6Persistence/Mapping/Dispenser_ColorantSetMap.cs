/*
 * Maps Dispenser_ColorantSet, which pairs a Dispenser with a ColorantSet, to its own table in the
 * given schema. It fills the DispenserColorantSet collections on both sides.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Dispenser_ColorantSetMap : EntityTypeConfiguration<Dispenser_ColorantSet>
    {
        public Dispenser_ColorantSetMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Table & Column Mappings
            this.ToTable("Dispenser_ColorantSet", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Dispenser_ColorantSet_OID");
            this.Property(t => t.DispenserOid).HasColumnName("Dispenser_OID");
            this.Property(t => t.ColorantSetOid).HasColumnName("ColorantSet_OID");
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Relationships
            this.HasOptional(t => t.ColorantSet)
                .WithMany(t => t.DispenserColorantSet)
                .HasForeignKey(d => d.ColorantSetOid);

            // Both links are optional, unlike the required links in the Design join maps, so a row
            // may exist with no dispenser or no colorant set referenced.
            this.HasOptional(t => t.Dispenser)
                .WithMany(t => t.DispenserColorantSet)
                .HasForeignKey(d => d.DispenserOid);
        }
    }
}
