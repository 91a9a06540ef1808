/*
 * Maps the Substrate type into the Sample table of the given schema, adding only the Technology
 * and SubstrateFactor columns, while Standard and Whitebase are stored in that same table.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class SubstrateMap : EntityTypeConfiguration<Substrate>
    {
        public SubstrateMap(string dbSchema)
        {
      
            //Table & Column Mappings
            this.ToTable("Sample", dbSchema);
            this.Property(t => t.Technology).HasColumnName("Technology");
            this.Property(t => t.SubstrateFactor).HasColumnName("SubstrateFactor");
        }
    }
}
