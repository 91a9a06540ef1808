/*
 * Maps SubIndustry_ColorantSet link rows, which join sub-industries to colorant sets many-to-many.
 * Each row is one entry in the SubIndustryColorantSet collection on both sides, with its own key
 * and two required foreign keys.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class SubIndustry_ColorantSetMap : EntityTypeConfiguration<SubIndustry_ColorantSet>
    {
        public SubIndustry_ColorantSetMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            //Table & Column mappings
            ToTable("SubIndustry_ColorantSet", dbSchema);
            Property(t => t.Oid).HasColumnName("SubIndustry_ColorantSet_OID");
            Property(t => t.SubIndustryOid).HasColumnName("SubIndustry_OID");
            Property(t => t.ColorantSetOid).HasColumnName("ColorantSet_OID");
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);


            // Relationships
            HasRequired(t => t.ColorantSet)
                .WithMany(t => t.SubIndustryColorantSet)
                .HasForeignKey(d => d.ColorantSetOid);

            // Each link row needs both a colorant set and a sub-industry. Because the key is the
            // row's own Oid, this mapping does not by itself stop the same pair from appearing
            // twice.
            HasRequired(t => t.SubIndustry)
                .WithMany(t => t.SubIndustryColorantSet)
                .HasForeignKey(d => d.SubIndustryOid);

        }
    }
}
