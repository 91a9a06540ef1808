/*
 * Maps Viscosity rows to the Viscosity table of the given schema, keyed by Oid, with an optional
 * link to an Ingredient.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ViscosityMap: EntityTypeConfiguration<Viscosity>
    {
        public ViscosityMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("Viscosity", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Viscosity_OID");
            this.Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            this.Property(t => t.Sequence).HasColumnName("Sequence");
            // C# does not allow a member to have the same name as its enclosing type, so the
            // property is called Viscosity1 while its column is named Viscosity.
            this.Property(t => t.Viscosity1).HasColumnName("Viscosity");
            this.Property(t => t.SolvConc).HasColumnName("SolvConc");
            this.Property(t => t.InkConc).HasColumnName("InkConc");
            this.Property(t => t.Unit).HasColumnName("Unit");

            this.Ignore((t) => t.TrackingState);
            this.Ignore((t) => t.ModifiedProperties);

            // Because the link is optional, Ingredient_OID is nullable. A row that has a value
            // appears in that ingredient's Viscosities collection.
            this.HasOptional(t => t.Ingredient).WithMany(t => t.Viscosities).HasForeignKey(d => d.IngredientOid);
        }
    }
}
