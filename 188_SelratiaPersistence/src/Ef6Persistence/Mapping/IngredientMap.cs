/*
 * Maps Ingredient for Entity Framework 6. It sets string lengths and required fields first, then
 * table and column names in the schema passed to the constructor, then decimal precision for the
 * price. It ends with an optional link to a supplier. Configuration calls on the same property add
 * up, so Name ends up both length-limited and renamed.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class IngredientMap : EntityTypeConfiguration<Ingredient>
    {
        public IngredientMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);
            // IsRequired makes the Name column non-nullable. With DbContext validation, a null or
            // empty Name, or one longer than 255 characters, fails on SaveChanges before anything
            // is sent to the database.
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(255);

            Property(t => t.ColorIndex)
                .HasMaxLength(255);

            Property(t => t.Memo)
                .HasMaxLength(2000);

            Property(t => t.DisplayColorOverWhiteBlack)
                .HasMaxLength(100);

            Property(t => t.ProductCode)
                .HasMaxLength(500);

            Property(t => t.TradeName)
                .HasMaxLength(100);

            Property(t => t.AliasName)
                .HasMaxLength(100);

            Property(t => t.LotNo)
                .HasMaxLength(100);

            // Table & Column Mappings
            ToTable("Ingredient", dbSchema);
            // The key column name differs from the property name, so this call is needed for
            // queries to reach Ingredient_OID.
            Property(t => t.Oid).HasColumnName("Ingredient_OID");
            Property(t => t.IngredientType).HasColumnName("IngredientType");
            Property(t => t.ColorGroup).HasColumnName("ColorGroup");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.ColorIndex).HasColumnName("ColorIndex");
            Property(t => t.TranslationCode).HasColumnName("TranslationCode");
            Property(t => t.Memo).HasColumnName("Memo");
            Property(t => t.GlobalPrice).HasColumnName("GlobalPrice");
            // Precision 19 with scale 9 leaves 10 digits before the decimal point. For example,
            // 1234567890.123456789 fits, while 12345678901 does not.
            Property(t => t.GlobalPrice).HasPrecision(19, 9);
            Property(t => t.Density).HasColumnName("Density");
            Property(t => t.BindConc).HasColumnName("BindConc");
            Property(t => t.Conc).HasColumnName("Conc");
            Property(t => t.Titer).HasColumnName("Titer");
            Property(t => t.MinConc).HasColumnName("MinConc");
            Property(t => t.MaxConc).HasColumnName("MaxConc");
            Property(t => t.Effect).HasColumnName("Effect");
            Property(t => t.Special).HasColumnName("Special");
            Property(t => t.IsConcCorr).HasColumnName("IsConcCorr");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            Property(t => t.IsTransparent).HasColumnName("IsTransparent");
            Property(t => t.InkPasteConc).HasColumnName("InkPasteConc");
            Property(t => t.Approved).HasColumnName("Approved");
            Property(t => t.DisplayColorOverWhiteBlack).HasColumnName("DisplayColorOverWhiteBlack");
            Property(t => t.SupplierOid).HasColumnName("Supplier_OID");
            Property(t => t.ProductCode).HasColumnName("ProductCode");
            Property(t => t.TradeName).HasColumnName("TradeName");
            Property(t => t.AliasName).HasColumnName("AliasName");
            Property(t => t.Strength).HasColumnName("Strength");
            Property(t => t.LotNo).HasColumnName("LotNo");

            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // HasOptional lets an ingredient exist without a supplier, which needs a nullable
            // SupplierOid. Through the Supplier's Ingredients collection, all ingredients of one
            // supplier can be reached.
            HasOptional(t => t.Supplier)
                .WithMany(t => t.Ingredients)
                .HasForeignKey(d => d.SupplierOid);
        }
    }
}
