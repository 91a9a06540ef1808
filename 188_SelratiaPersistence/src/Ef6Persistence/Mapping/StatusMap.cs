/*
 * Maps Status entities to the Status table of the given schema, which holds a key and a value.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class StatusMap : EntityTypeConfiguration<Status>
    {
        public StatusMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            //Table & Column mappings
            ToTable("Status", dbSchema);
            // The Oid key property is stored in the StatusKey column.
            Property(t => t.Oid).HasColumnName("StatusKey");
            Property(t => t.StatusValue).HasColumnName("StatusValue");
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
