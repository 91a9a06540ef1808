/*
 * Maps the Industry entity to the Industry table in the caller's schema. Name is the only property
 * given a requirement and a length limit. No relationships are set here, because the links to
 * sub-industries are configured from the join entity in Industry_SubIndustryMap.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class IndustryMap : EntityTypeConfiguration<Industry>
    {
        public IndustryMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(255);

            // Table & Column Mappings
            ToTable("Industry", dbSchema);
            Property(t => t.Oid).HasColumnName("Industry_OID");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Status).HasColumnName("Status");
            Property(t => t.TranslationCode).HasColumnName("TranslationCode");
            // PhysRequestPrice and DefaultThickness keep EF's default column types for their CLR
            // types, since no precision or type is set here.
            Property(t => t.PhysRequestPrice).HasColumnName("PhysRequestPrice");
            Property(t => t.DefaultThickness).HasColumnName("DefaultThickness");

            // ignore properties
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
