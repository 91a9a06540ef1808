/*
 * Maps ColibriTask to its table in the given schema, storing its timing, status, type, info, log
 * and result columns and using TimeStamp as an optimistic concurrency token.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColibriTasks;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ColibriTaskMap : EntityTypeConfiguration<ColibriTask>
    {
        public ColibriTaskMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);
            
            // Table & Column Mappings
            this.ToTable("ColibriTask", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Oid");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.TimeStarted).HasColumnName("TimeStarted");
            this.Property(t => t.TimeFinished).HasColumnName("TimeFinished");
            this.Property(t => t.Status).HasColumnName("Status");
            this.Property(t => t.TaskInfo).HasColumnName("TaskInfo");
            this.Property(t => t.TaskLog).HasColumnName("TaskLog");
            this.Property(t => t.TaskResult).HasColumnName("TaskResult");
            this.Property(t => t.TimeStamp).HasColumnName("TimeStamp");
            this.Property(t => t.ColibriUser).HasColumnName("ColibriUser");
            // As a concurrency token, TimeStamp's original value is added to the WHERE clause of
            // each update and delete; if another writer changed it first, no row matches and
            // SaveChanges throws DbUpdateConcurrencyException.
            this.Property(t => t.TimeStamp).IsConcurrencyToken();
            this.Property(t => t.TaskTypeEnum).HasColumnName("TaskTypeEnum");
            // The 250-character limit on IssuerId is checked by EF validation on save, so a
            // 251-character value is rejected.
            this.Property(t => t.IssuerId)
                .HasColumnName("IssuerId")
                .HasMaxLength(250);

            this.Ignore(t => t.TrackingState);
            // LocalTimeStarted, LocalTimeFinished, ColibriTaskStatus and TaskType are not
            // persisted; the stored values are TimeStarted, TimeFinished, Status and TaskTypeEnum.
            this.Ignore(t => t.LocalTimeStarted);
            this.Ignore(t => t.LocalTimeFinished);
            this.Ignore(t => t.ColibriTaskStatus);
            this.Ignore(t => t.TaskType);
            
        }
    }
}
