/*
 * Maps MasterStandard onto the Sample table, which SampleMap also uses, in the caller's schema,
 * and declares its Dependents collection.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class MasterStandardMap : EntityTypeConfiguration<MasterStandard>
    {
        public MasterStandardMap(string dbSchema)
        {
            ToTable("Sample", dbSchema);

            HasMany(t => t.Dependents);
        }

    }
}
