/*
 * Configures RecipeCalculationTask only by excluding ProductTemplate and
 * RecipeCalculationTaskResult; no table, key or column names are set here, so those follow EF
 * conventions.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class RecipeCalculationTaskMap : EntityTypeConfiguration<RecipeCalculationTask>
    {
        public RecipeCalculationTaskMap(string dbSchema)
        {
            Ignore(t => t.ProductTemplate);
            Ignore(t => t.RecipeCalculationTaskResult);
        }
    }
}
