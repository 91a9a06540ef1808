/*
 * Maps the link rows between colorant sets and ingredients. Each row has its own key, two required
 * foreign keys and a Recommended flag, which turns a many-to-many relation into two one-to-many
 * relations that carry extra data. Column names differ from property names, for example
 * ColorantSet_OID for ColorantSetOid.
 */
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    using Selratia.Domain.Abstractions.Tracking;
    using Domain.DbEntities.ColorantSetAggregate;

    public class ColorantSet_IngredientMap : EntityTypeConfiguration<ColorantSet_Ingredient>
    {
        public ColorantSet_IngredientMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);

            this.ToTable("ColorantSet_Ingredient", dbSchema);

            this.Property(t => t.Oid).HasColumnName("ColorantSet_Ingredient_OID");
            this.Property(t => t.ColorantSetOid).HasColumnName("ColorantSet_OID");
            this.Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            this.Property(t => t.Recommended).HasColumnName("Recommended");

            // TrackingState and ModifiedProperties are in-memory change-tracking data with no
            // columns, so they are neither stored nor restored on load.
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Both foreign keys are required, so a link row cannot be saved unless it points to an
            // existing colorant set and an existing ingredient.
            this.HasRequired<ColorantSet>(t => t.ColorantSet)
                .WithMany(t => t.ColorantSetIngredient)
                .HasForeignKey(d => d.ColorantSetOid);

            this.HasRequired<Ingredient>(t => t.Ingredient)
                .WithMany(t => t.ColorantSet_Ingredient)
                .HasForeignKey(d => d.IngredientOid);
        }
    }
}
