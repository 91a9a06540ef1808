/*
 * Maps ChangeLog to the ChangeLog table in the caller's schema, writing every stored property to a
 * column of the same name and leaving the change-tracking members out of the model.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ChangeLogMap : EntityTypeConfiguration<ChangeLog>
    {
        public ChangeLogMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);            

            // Table & Column Mappings
            this.ToTable("ChangeLog", dbSchema);
            // Column names are spelled out even where they match the property names, so renaming a
            // property in code leaves the database column unchanged.
            this.Property(t => t.Oid).HasColumnName("Oid");
            this.Property(t => t.RecordOid).HasColumnName("RecordOid");
            this.Property(t => t.RecordSequence).HasColumnName("RecordSequence");
            this.Property(t => t.UserOid).HasColumnName("UserOid");
            this.Property(t => t.UserId).HasColumnName("UserId");
            this.Property(t => t.UserDisplayName).HasColumnName("UserDisplayName");
            this.Property(t => t.UserEMail).HasColumnName("UserEMail");
            this.Property(t => t.TimeStamp).HasColumnName("TimeStamp");
            this.Property(t => t.EntityType).HasColumnName("EntityType");
            this.Property(t => t.EventType).HasColumnName("EventType");
            this.Property(t => t.Change).HasColumnName("Change");

            // TrackingState and ModifiedProperties are ignored, so EF neither reads nor writes
            // them and no columns exist for them.
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

        }
    }
}
