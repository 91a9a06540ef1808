/*
 * Maps the CanData_Binder table for Entity Framework 6. Each row may link a CanData to a Binder,
 * and the mapping supplies the CanDataBinder collection on CanData and the CanData_Binder
 * collection on Binder.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class CanData_BinderMap : EntityTypeConfiguration<CanData_Binder>
    {
        public CanData_BinderMap(string dbSchema)
        {
            // Primary Key:
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("CanData_Binder", dbSchema);
            Property(t => t.Oid).HasColumnName("CanData_Binder_OID");
            Property(t => t.CanDataOid).HasColumnName("CanData_OID");
            Property(t => t.BinderOid).HasColumnName("Binder_OID");

            // Relationships
            HasOptional(t => t.CanData)
                .WithMany(t => t.CanDataBinder)
                .HasForeignKey(d => d.CanDataOid);
            // Unlike the other link tables, both links here are optional, so either navigation may
            // be null and its foreign key may hold no value.
            HasOptional(t => t.Binder)
                .WithMany(t => t.CanData_Binder)
                .HasForeignKey(d => d.BinderOid);
            // Tracking properties are kept out of the table mapping.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
