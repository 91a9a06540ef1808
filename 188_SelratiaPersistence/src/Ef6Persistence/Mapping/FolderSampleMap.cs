/*
 * Maps the FolderSample join entity to the Folder_Sample table in the schema passed by the caller.
 * Each row links one folder to one sample. Both navigation ends are configured here, so a folder
 * and a sample each reach their links through a FolderSamples collection.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class FolderSampleMap : EntityTypeConfiguration<FolderSample>
    {
        public FolderSampleMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Folder_Sample", dbSchema);
            Property(t => t.Oid).HasColumnName("Folder_Sample_OID");
            Property(t => t.FolderOid).HasColumnName("Folder_OID");
            Property(t => t.SampleOid).HasColumnName("Sample_OID");

            // ignore properties
            Ignore(t => t.TrackingState);
            // These change-tracking members are left out of the EF model, so no column is read or
            // written for them.
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasRequired(t => t.Sample).WithMany(t => t.FolderSamples).HasForeignKey(d => d.SampleOid);
            // Both ends are required, so FolderOid and SampleOid must point at existing rows when
            // changes are saved.
            HasRequired(t => t.Folder).WithMany(t => t.FolderSamples).HasForeignKey(d => d.FolderOid);
        }
    }
}
