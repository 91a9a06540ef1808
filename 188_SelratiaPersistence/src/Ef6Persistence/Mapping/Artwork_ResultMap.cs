/*
 * Configures how Entity Framework 6 maps Artwork_Result rows to the Artwork_Result table in the
 * schema passed to the constructor. Each row is linked to exactly one Artwork and one Result, and
 * the Result link uses a two-column foreign key.
 */
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Artwork_ResultMap : EntityTypeConfiguration<Artwork_Result>
    {
        public Artwork_ResultMap(string dbSchema)
        {
            // Primary Key:
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Artwork_Result", dbSchema);
            Property(t => t.Oid).HasColumnName("Artwork_Result_OID");
            Property(t => t.ArtworkOid).HasColumnName("Artwork_OID");
            Property(t => t.ResultTemplateOid).HasColumnName("ResultTemplate_OID");
            Property(t => t.ResultTemplateSequence).HasColumnName("ResultTemplateSequence");

            // Relationships
            HasRequired(t => t.Artwork)
                .WithMany(t => t.ArtworkResult)
                .HasForeignKey(d => d.ArtworkOid);

            DependentNavigationPropertyConfiguration<Artwork_Result> resultNavigation = HasRequired(t => t.Result)
                .WithMany(t => t.ArtworkResult);

            // The anonymous type's member order must match the order of Result's own key
            // properties, because EF pairs them by position: ResultTemplateOid goes with the first
            // key part and ResultTemplateSequence with the second.
            resultNavigation.HasForeignKey(d => new { d.ResultTemplateOid, d.ResultTemplateSequence });

            // Tracking properties are left out of the model, so EF looks for no columns for them.
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
