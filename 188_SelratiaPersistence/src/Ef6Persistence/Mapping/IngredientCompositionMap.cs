/*
 * Maps IngredientComposition for Entity Framework 6. Each row links an ingredient to an element
 * ingredient with a Concentration, using two foreign keys to separate relationships. The tracking
 * properties are excluded, so they are never persisted.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class IngredientCompositionMap : EntityTypeConfiguration<IngredientComposition>
    {
        public IngredientCompositionMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("IngredientComposition", dbSchema);
            Property(t => t.Oid).HasColumnName("IngredientComposition_OID");
            Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            Property(t => t.ElementIngredientOid).HasColumnName("Element_Ingredient_OID");
            Property(t => t.Concentration).HasColumnName("Concentration");

            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // HasOptional allows a composition row with no ingredient, so the IngredientOid
            // foreign key column is nullable.
            HasOptional(t => t.Ingredient)
                .WithMany(t => t.IngredientCompositions)
                .HasForeignKey(d => d.IngredientOid);

            // This relationship pairs its own navigation, inverse collection and foreign key,
            // which keeps EF from merging it with the Ingredient relationship above.
            HasOptional(t => t.Ingredient1)
                .WithMany(t => t.IngredientCompositions1)
                .HasForeignKey(d => d.ElementIngredientOid);
        }
    }
}
