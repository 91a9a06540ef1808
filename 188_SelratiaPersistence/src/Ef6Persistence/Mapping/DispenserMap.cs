/*
 * Maps the Dispenser entity to the Dispenser table in the given schema, with its key stored in
 * Dispenser_OID. It caps the length of the text properties and names a column for every other
 * mapped property. No relationships are configured here; the link to colorant sets is declared
 * from the Dispenser_ColorantSet side.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class DispenserMap : EntityTypeConfiguration<Dispenser>
    {
        public DispenserMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Properties
            this.Property(t => t.DispenserType).HasMaxLength(100);
            // These limits size the generated columns, and EF validation checks them on save, so
            // an over-long value fails before it reaches the database.
            this.Property(t => t.DispenserDriver).HasMaxLength(100);
            this.Property(t => t.DispenserName).HasMaxLength(255);
            this.Property(t => t.DispenserSpecific).HasMaxLength(1000);
            this.Property(t => t.Site).HasMaxLength(255);

            // Table & Column Mappings
            this.ToTable("Dispenser", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Dispenser_OID");
            this.Property(t => t.DispenserType).HasColumnName("DispenserType");
            this.Property(t => t.DispenserDriver).HasColumnName("DispenserDriver");
            this.Property(t => t.DispenserName).HasColumnName("DispenserName");
            // The shot, multiplier and action columns get no length or required settings, so their
            // types and nullability follow from the CLR property types.
            this.Property(t => t.ShotVolume).HasColumnName("ShotVolume");
            this.Property(t => t.ShotFraction).HasColumnName("ShotFraction");
            this.Property(t => t.ShotRoundOff).HasColumnName("ShotRoundOff");
            this.Property(t => t.MinimumShots).HasColumnName("MinimumShots");
            this.Property(t => t.IngredientMissingAction).HasColumnName("IngredientMissingAction");
            this.Property(t => t.DispenserSpecific).HasColumnName("DispenserSpecific");
            this.Property(t => t.FormulationType).HasColumnName("FormulationType");
            this.Property(t => t.Site).HasColumnName("Site");
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            this.Property(t => t.Multiplier).HasColumnName("Multiplier");
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);
        }
    }
}
