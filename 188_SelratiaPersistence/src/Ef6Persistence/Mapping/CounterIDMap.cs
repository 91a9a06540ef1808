/*
 * Maps CounterID to a table in the given schema without relationships. Its key and three ID
 * columns use names that differ from the properties, such as Folder_ID for FolderId.
 */
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    using Selratia.Domain.Abstractions.Tracking;
    using Domain.DbEntities.SystemManagement;

    public class CounterIDMap : EntityTypeConfiguration<CounterID>
    {
        public CounterIDMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);

            this.ToTable("CounterID", dbSchema);

            this.Property(t => t.Oid).HasColumnName("CounterID_OID");
            this.Property(t => t.FolderId).HasColumnName("Folder_ID");
            this.Property(t => t.ColibriUserGroupId).HasColumnName("ColibriUserGroup_ID");
            this.Property(t => t.SampleId).HasColumnName("Sample_ID");

            // The tracking properties have no columns, so they are never written or read.
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);
        }
    }
}
