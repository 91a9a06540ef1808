/*
 * Configures with the Entity Framework 6 fluent API how AbstractFolder rows are stored: the key,
 * string length limits, explicit column names in the Folder table of the given schema, a link from
 * each folder to an optional parent, and two properties kept out of the database.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using static Selratia.Domain.Constants.FolderType;
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Folder
{
    public class AbstractFolderMap : EntityTypeConfiguration<AbstractFolder>
    {
        public AbstractFolderMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);

            this.Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(255);

            this.Property(t => t.Memo)
                .HasMaxLength(2000);

            this.Property(t => t.Id)
                .HasMaxLength(200);

            this.Property(t => t.ColibriUser)
                .HasMaxLength(255);

            this.ToTable("Folder", dbSchema);
            // Column names are set explicitly, so Oid is stored in Folder_OID and Id sits in a
            // separate ID column.
            this.Property(t => t.Oid).HasColumnName("Folder_OID");
            this.Property(t => t.FolderType).HasColumnName("FolderType");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Memo).HasColumnName("Memo");
            this.Property(t => t.CreationDate).HasColumnName("CreationDate");
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            this.Property(t => t.Id).HasColumnName("ID");
            this.Property(t => t.Status).HasColumnName("Status");
            this.Property(t => t.ColibriUser).HasColumnName("ColibriUser");
            this.Property(t => t.RecordStatus).HasColumnName("RecordStatus");
            this.Property(t => t.ParentFolderOid).HasColumnName("Parent_Folder_OID");

            // Optional self-reference: a folder whose Parent_Folder_OID is null has no parent, and
            // AbstractChildFolders on a parent lists each folder whose Parent_Folder_OID holds
            // that parent's Oid.
            this.HasOptional(t => t.ParentFolder)
                .WithMany(t => t.AbstractChildFolders)
                .HasForeignKey(d => d.ParentFolderOid);

            // Should be ignored (it's not a mapping!)
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);
        }
    }
}
