/*
 * Maps Folder_ReportSettings to its table in the caller's schema. It is a join entity with its own
 * key, and it attaches one report settings row to one folder through two required foreign keys.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.Reporting;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Folder_ReportSettingsMap : EntityTypeConfiguration<Folder_ReportSettings>
    {
        public Folder_ReportSettingsMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Folder_ReportSettings", dbSchema);
            Property(t => t.Oid).HasColumnName("Folder_ReportSettings_OID");
            Property(t => t.FolderOid).HasColumnName("Folder_OID");
            // ReportSettingsOid is stored in ReportSettings_OID, and that column backs the
            // required relationship below.
            Property(t => t.ReportSettingsOid).HasColumnName("ReportSettings_OID");

            // ignore properties
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasRequired(t => t.AbstractFolder).WithMany(t => t.FolderReportSettings).HasForeignKey(d => d.FolderOid);
            HasRequired(t => t.ReportSettings).WithMany(t => t.FolderReportSettings).HasForeignKey(d => d.ReportSettingsOid);
        }
    }
}
