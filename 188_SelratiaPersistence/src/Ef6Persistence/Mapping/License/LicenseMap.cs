/*
 * Maps License to the License table of the given schema with Oid as key; other columns follow
 * convention.
 */
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping.License
{
    public class LicenseMap : EntityTypeConfiguration<Domain.DbEntities.License.License>
    {
        public LicenseMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("License", dbSchema);
        }
    }
}
