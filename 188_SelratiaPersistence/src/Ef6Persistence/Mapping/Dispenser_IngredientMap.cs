/*
 * Configures how Entity Framework 6 stores Dispenser_Ingredient rows: the key, the column names, a
 * length limit on Code, and two optional links that make each row join one dispenser to one
 * ingredient. The table's schema comes from the constructor argument, so the same map can serve
 * any schema.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;

// ReSharper disable once CheckNamespace
namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    // ReSharper disable once PartialTypeWithSinglePart
    public class Dispenser_IngredientMap : EntityTypeConfiguration<Dispenser_Ingredient>
    {
        // ReSharper disable PossiblyMistakenUseOfParamsMethod
        public Dispenser_IngredientMap(string dbSchema)
        {
            HasKey(t => t.Oid );
            // Code is capped at 255 characters, so EF validation rejects a longer value on save.
            Property(t => t.Code ).HasMaxLength( 255 );
            // table & column mappings
            ToTable( "Dispenser_Ingredient", dbSchema);
            Property( t => t.Oid).HasColumnName( "Dispenser_Ingredient_OID" );
            Property( t => t.DispenserOid).HasColumnName( "Dispenser_OID" );
            Property( t => t.IngredientOid).HasColumnName( "Ingredient_OID" );
            Property( t => t.Code ).HasColumnName( "Code" );
            Property( t => t.IngredientDispenseType).HasColumnName( "IngredientDispenseType" );
            // These two properties have no columns. Without Ignore, EF would try to map them and
            // expect matching columns in the table.
            Ignore( t => t.TrackingState );
            Ignore( t => t.ModifiedProperties );
            // HasOptional lets DispenserOid be null, so a row may exist without a dispenser.
            // Dispenser.DispenserIngredient is the collection on the other end.
            HasOptional( t => t.Dispenser).WithMany( d => d.DispenserIngredient).HasForeignKey( d => d.DispenserOid );
            // The ingredient link works the same way, through IngredientOid, with
            // Ingredient.Dispenser_Ingredient as the inverse collection.
            HasOptional( t => t.Ingredient).WithMany( d => d.Dispenser_Ingredient).HasForeignKey( d => d.IngredientOid );
        }
        // ReSharper restore PossiblyMistakenUseOfParamsMethod
    }
}
