/*
 * Maps the CNWSession entity to the CNWSession table in the schema passed to the constructor, with
 * ColibriUsername limited to 50 characters and the two tracking members left out of the model.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class CNWSessionMap : EntityTypeConfiguration<CNWSession>
    {
        public CNWSessionMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);
            this.Property(t => t.ColibriUsername).HasMaxLength(50);

            // Table & Column Mappings
            this.ToTable("CNWSession", dbSchema);
            // The key property Oid is stored in the CNWSession_OID column, so raw SQL must use
            // that name.
            this.Property(t => t.Oid).HasColumnName("CNWSession_OID");
            this.Property(t => t.ColibriUsername).HasColumnName("ColibriUsername");
            this.Property(t => t.DateTime).HasColumnName("DateTime");

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

        }
    }
}
