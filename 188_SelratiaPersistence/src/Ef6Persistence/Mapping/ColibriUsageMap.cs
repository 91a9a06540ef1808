/*
 * Maps ColibriUsage to its table in the given schema, with length limits on its five text
 * properties and two column names that differ from their property names.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ColibriUsageMap : EntityTypeConfiguration<ColibriUsage>
    {
        public ColibriUsageMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);
            // Four limits are 255 and IpAddress is 50; a longer value, such as a 51-character
            // IpAddress, fails EF validation on save.
            this.Property(t => t.ColibriUsername).HasMaxLength(255);
            this.Property(t => t.Event).HasMaxLength(255);
            this.Property(t => t.LocalUsername).HasMaxLength(255);
            this.Property(t => t.Machinename).HasMaxLength(255);
            this.Property(t => t.IpAddress).HasMaxLength(50);

            // Table & Column Mappings
            this.ToTable("ColibriUsage", dbSchema);
            // Oid lives in ColibriUsage_OID and IpAddress in IPAddress, so raw SQL against the
            // table must use those spellings.
            this.Property(t => t.Oid).HasColumnName("ColibriUsage_OID");
            this.Property(t => t.ColibriUsername).HasColumnName("ColibriUsername");
            this.Property(t => t.Event).HasColumnName("Event");
            this.Property(t => t.DateTime).HasColumnName("DateTime");
            this.Property(t => t.LocalUsername).HasColumnName("LocalUsername");
            this.Property(t => t.Machinename).HasColumnName("Machinename");
            this.Property(t => t.IpAddress).HasColumnName("IPAddress");

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

        }
    }
}
