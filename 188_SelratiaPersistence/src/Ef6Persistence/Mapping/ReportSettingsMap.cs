/*
 * Maps ReportSettings to the ReportSettings table in the given schema with its key in
 * ReportSettings_OID; the relation rows pointing back to it are configured in
 * ReportSettingsRelationMap.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Abstractions;


namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ReportSettingsMap : EntityTypeConfiguration<ReportSettings>
    {
        public ReportSettingsMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(255);

            // Table & Column Mappings
            ToTable("ReportSettings", dbSchema);
            Property(t => t.Oid).HasColumnName("ReportSettings_OID");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.ReportType).HasColumnName("ReportType");
            // No length is set for ReportSettingsSharedBlob or ReportDesign, so their column sizes
            // follow EF conventions for their types.
            Property(t => t.ReportSettingsSharedBlob).HasColumnName("ReportSettingsSharedBlob");
            Property(t => t.ReportDesign).HasColumnName("ReportDesign");

            // Ignores
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
