/*
 * Maps the Whitebase type into the shared Sample table of the given schema, without adding any
 * columns or relationships of its own.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class WhitebaseMap : EntityTypeConfiguration<Whitebase>
    {
        public WhitebaseMap(string dbSchema)
        {
            //Table & Column Mappings
            this.ToTable("Sample", dbSchema);
   
        }
    }
}
