/*
 * Maps ColibriTaskEvent to its table in the given schema and links each event to exactly one
 * ColibriTask, whose ColibriTaskEvents collection lists them.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColibriEvents;


namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ColibriTaskEventMap : EntityTypeConfiguration<ColibriTaskEvent>
    {
        public ColibriTaskEventMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);
            
            // Relationships
            this.HasRequired(t => t.ColibriTask)
                .WithMany(u => u.ColibriTaskEvents)
                .HasForeignKey(v => v.ColibriTaskOid);

            // Table & Column Mappings
            this.ToTable("ColibriTaskEvent", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Oid");
            
            this.Property(t => t.EventInfoBlob).HasColumnName("EventInfoBlob");
            this.Property(t => t.CreationTime).HasColumnName("CreationTime");
            this.Property(t => t.EventStatus).HasColumnName("EventStatus");

            this.Ignore(t => t.TrackingState);
            // LocalCreationTime is left out of the model; only CreationTime is read from and
            // written to the database.
            this.Ignore(t => t.LocalCreationTime);

            
        }
    }
}
