/*
 * Maps RecipeCalcCompleted onto the ColibriTaskEvent table in the given schema, keyed by Oid, with
 * the remaining columns named by EF convention.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Constants;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class RecipeCalcCompletedMap : EntityTypeConfiguration<RecipeCalcCompleted>
    {
        public RecipeCalcCompletedMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("ColibriTaskEvent", dbSchema);
            // EventInfo and RecipeCalcStatus are not stored.
            Ignore(t => t.EventInfo);
            Ignore(t => t.RecipeCalcStatus);
        }
    }
}
