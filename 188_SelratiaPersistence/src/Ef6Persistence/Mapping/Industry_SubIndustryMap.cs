/*
 * Maps the Industry_SubIndustry join entity to its table in the caller's schema. It gives the link
 * between industries and sub-industries its own key and configures both required ends. Nothing
 * here makes an industry and sub-industry pair unique.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Industry_SubIndustryMap : EntityTypeConfiguration<Industry_SubIndustry>
    {
        public Industry_SubIndustryMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Industry_SubIndustry", dbSchema);
            Property(t => t.Oid).HasColumnName("Industry_SubIndustry_OID");
            // IndustryOid and SubIndustryOid are the foreign keys named in the two HasRequired
            // calls below.
            Property(t => t.IndustryOid).HasColumnName("Industry_OID");
            Property(t => t.SubIndustryOid).HasColumnName("SubIndustry_OID");

            // ignore properties
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasRequired(t => t.Industry).WithMany(t => t.Industry_SubIndustry).HasForeignKey(d => d.IndustryOid);
            // The collection on the sub-industry side is IndustrySubIndustry, while Industry's is
            // Industry_SubIndustry. Each name must match its domain property exactly.
            HasRequired(t => t.SubIndustry).WithMany(t => t.IndustrySubIndustry).HasForeignKey(d => d.SubIndustryOid);

        }
    }
}
