/*
 * Maps Ingredient_UserGroup_Price for Entity Framework 6. Each row holds a price for one
 * ingredient within one user group, plus an item number, item name, concentration factor and
 * visibility. Unlike the optional links in the neighbouring maps, both links here are required.
 * The tracking properties are excluded from persistence.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Ingredient_UserGroup_PriceMap : EntityTypeConfiguration<Ingredient_UserGroup_Price>
    {
        public Ingredient_UserGroup_PriceMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);
            // These max lengths are checked during DbContext validation, so an ItemNumber longer
            // than 100 characters fails on SaveChanges.
            Property(t => t.ItemNumber)
                .HasMaxLength(100);

            Property(t => t.ItemName)
                .HasMaxLength(255);

            // Table & Column Mappings
            ToTable("Ingredient_UserGroup_Price", dbSchema);
            Property(t => t.Oid).HasColumnName("Ingredient_UserGroup_Price_OID");
            Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            Property(t => t.ColibriUserGroupOid).HasColumnName("ColibriUserGroup_OID");
            Property(t => t.Price).HasColumnName("Price");
            // The price uses the same decimal(19,9) shape as Ingredient.GlobalPrice, so the two
            // values hold the same range and scale.
            Property(t => t.Price).HasPrecision(19, 9);
            Property(t => t.ItemNumber).HasColumnName("ItemNumber");
            Property(t => t.ItemName).HasColumnName("ItemName");
            Property(t => t.ConcentrationFactor).HasColumnName("ConcentrationFactor");
            Property(t => t.ItemNumber).HasColumnName("ItemNumber");
            Property(t => t.ItemName).HasColumnName("ItemName");
            Property(t => t.Visibility).HasColumnName("Visibility");

            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // HasRequired makes both foreign key columns non-nullable, so a price row can only be
            // saved once it refers to both a user group and an ingredient.
            HasRequired(t => t.ColibriUserGroup)
                .WithMany(t => t.Ingredient_UserGroup_Price)
                .HasForeignKey(d => d.ColibriUserGroupOid);
            HasRequired(t => t.Ingredient)
                .WithMany(t => t.Ingredient_UserGroup_Price)
                .HasForeignKey(d => d.IngredientOid);
        }
    }
}
