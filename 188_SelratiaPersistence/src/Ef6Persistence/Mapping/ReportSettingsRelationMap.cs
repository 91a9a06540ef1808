/*
 * Maps ReportSettingsRelation, which stores a ReportSettings Oid alongside a ForeignKeyOid and a
 * ForeignKeyTable name, to the ReportSettingsRelation table in the given schema.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Abstractions;


namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ReportSettingsRelationMap : EntityTypeConfiguration<ReportSettingsRelation>
    {
        public ReportSettingsRelationMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            Property(t => t.ForeignKeyTable)
                .HasMaxLength(50);

            // Table & Column Mappings
            ToTable("ReportSettingsRelation", dbSchema);
            Property(t => t.Oid).HasColumnName("ReportSettingsRelationOID");
            // The HasOptional below makes ReportSettings_OID nullable, so a relation row may exist
            // without a report settings record.
            Property(t => t.ReportSettingsOid).HasColumnName("ReportSettings_OID");
            // ForeignKeyOid and ForeignKeyTable get no relationship, so this mapping creates no
            // constraint for them; only ReportSettingsOid is a real foreign key.
            Property(t => t.ForeignKeyOid).HasColumnName("Foreign_Key_OID");
            Property(t => t.ForeignKeyTable).HasColumnName("Foreign_Key_Table");

            // Ignores
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Navigation properties
            HasOptional(t => t.ReportSettings)
                .WithMany(d => d.ReportSettingsRelations)
                .HasForeignKey(d => d.ReportSettingsOid);
        }
    }
}
