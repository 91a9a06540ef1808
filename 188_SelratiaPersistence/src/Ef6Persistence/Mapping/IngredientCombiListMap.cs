/*
 * Maps IngredientCombiList for Entity Framework 6. It maps five scalar columns to a table in the
 * schema passed to the constructor, and two collections, each stored in its own join table.
 * TrackingState and ModifiedProperties are excluded from the model, so they are never loaded or
 * saved.
 */
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class IngredientCombiListMap : EntityTypeConfiguration<IngredientCombiList>
    {
        public IngredientCombiListMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Table & Column Mappings
            this.ToTable("IngredientCombiList", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Oid");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.ColorantSetOid).HasColumnName("ColorantSetOid");
            this.Property(t => t.ListTypeEnum).HasColumnName("ListTypeEnum");
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate");

            // Ignore
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Relationships
            this.HasMany(t => t.ColorGroupCombis)
                .WithMany()
                .Map(m =>
                {
                    // WithMany() has no inverse navigation, so the link can only be followed from
                    // the list side. EF uses the pair of key columns as the join table's key, so
                    // an item can be linked to a given list only once.
                    m.ToTable("IngredientCombiListColorGroupCombiCollection", dbSchema);
                    m.MapLeftKey("IngredientCombiListOid");
                    m.MapRightKey("ColibriCollectionOid");
                });

            this.HasMany(t => t.IngredientCombis)
                .WithMany()
                .Map(m =>
                {
                    // This has the same column names as the join table above but is a separate
                    // table, so ingredient combis and colour group combis never share join rows.
                    m.ToTable("IngredientCombiListIngredientCombiCollection", dbSchema);
                    m.MapLeftKey("IngredientCombiListOid");
                    m.MapRightKey("ColibriCollectionOid");
                });
        }
    }
}
