/*
 * Maps Ingredient_ExpertKey for Entity Framework 6. Each row joins one ingredient and one expert
 * key and stores a Value for that pair. Both links are optional foreign keys, and the tracking
 * properties are excluded from persistence.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Ingredient_ExpertKeyMap : EntityTypeConfiguration<Ingredient_ExpertKey>
    {
        /// <summary>
        /// The schema argument decides which schema holds the table.
        /// </summary>
        public Ingredient_ExpertKeyMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Ingredient_ExpertKey", dbSchema);
            Property(t => t.Oid).HasColumnName("Ingredient_ExpertKey_OID");
            Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            Property(t => t.ExpertKeyOid).HasColumnName("ExpertKey_OID");
            Property(t => t.Value).HasColumnName("Value");

            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Each side's Ingredient_ExpertKey collection lists the rows that refer to it. Because
            // the links are optional, a row may have either key unset.
            HasOptional(t => t.ExpertKey)
                .WithMany(t => t.Ingredient_ExpertKey)
                .HasForeignKey(d => d.ExpertKeyOid);
            HasOptional(t => t.Ingredient)
                .WithMany(t => t.Ingredient_ExpertKey)
                .HasForeignKey(d => d.IngredientOid);
        }
    }
}
