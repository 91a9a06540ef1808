/*
 * Maps Folder_CanData to its table in the caller's schema. It is a join entity with its own
 * surrogate key, and it ties one folder to one CanData row through two required foreign keys.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Folder_CanDataMap : EntityTypeConfiguration<Folder_CanData>
    {
        public Folder_CanDataMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Folder_CanData", dbSchema);
            Property(t => t.Oid).HasColumnName("Folder_CanData_OID");
            Property(t => t.FolderOid).HasColumnName("Folder_OID");
            // Each key property gets an explicit column name because the column names carry
            // underscores and an _OID suffix.
            Property(t => t.CanDataOid).HasColumnName("CanData_OID");

            // ignore properties
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasRequired(t => t.CanData).WithMany(t => t.FolderCanData).HasForeignKey(d => d.CanDataOid);
            // Nothing in this map makes the folder and can-data pair unique, so the same pair can
            // be stored on more than one row.
            HasRequired(t => t.Folder).WithMany(t => t.FolderCanData).HasForeignKey(d => d.FolderOid);
        }
    }
}
