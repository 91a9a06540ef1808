/*
 * Maps Slot entities to the Slot table of the given schema and requires every slot to belong to
 * one spectrum condition. The slot appears in that condition's Slots collection and is linked
 * through SpectrumConditionsOid.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class SlotMap : EntityTypeConfiguration<Slot>
    {
        public SlotMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Name)
                .HasMaxLength(255);

            //Table & Column mappings
            ToTable("Slot", dbSchema);
            // The key and foreign key use column names that differ from their property names, so
            // SQL written against this table must use Slot_OID and SpectrumConditions_OID.
            Property(t => t.Oid).HasColumnName("Slot_OID");
            Property(t => t.SpectrumConditionsOid).HasColumnName("SpectrumConditions_OID");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Active).HasColumnName("Active");
            Property(t => t.SortOrder).HasColumnName("SortOrder");
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships 
            HasRequired(t => t.SpectrumCondition)
                .WithMany(t => t.Slots)
                .HasForeignKey(d => d.SpectrumConditionsOid);
        }
    }
}
