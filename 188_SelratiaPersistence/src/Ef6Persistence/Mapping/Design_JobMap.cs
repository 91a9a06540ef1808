/*
 * Maps the Design_Job entity to the Design_Job table in the given schema, with its own key column.
 * Each row links to exactly one Design and one Folder through required foreign keys.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Design_JobMap : EntityTypeConfiguration<Design_Job>
    {
        public Design_JobMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // Table & Column Mappings
            this.ToTable("Design_Job", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Design_Job_OID");
            this.Property(t => t.DesignOid).HasColumnName("Design_OID");
            this.Property(t => t.FolderOid).HasColumnName("Folder_OID");

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Relationships
            this.HasRequired(t => t.Design)
                .WithMany(t => t.Design_Job)
                .HasForeignKey(d => d.DesignOid);

            // Cascade delete is switched off only for the Folder link, so deleting a Folder is not
            // carried down to its Design_Job rows by EF. The Design link keeps EF's default for
            // required relationships.
            this.HasRequired(t => t.Folder)
                .WithMany(t => t.DesignJob)
                .HasForeignKey(d => d.FolderOid)
                .WillCascadeOnDelete(false);

        }
    }
}
