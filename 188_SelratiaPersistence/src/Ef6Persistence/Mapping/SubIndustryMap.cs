/*
 * Maps SubIndustry entities to the SubIndustry table of the given schema, with the key in
 * SubIndustry_OID and the tracking helpers left unmapped.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class SubIndustryMap : EntityTypeConfiguration<SubIndustry>
    {
        public SubIndustryMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(255);

            //Table & Column mappings
            ToTable("SubIndustry", dbSchema);
            Property(t => t.Oid).HasColumnName("SubIndustry_OID");
            // Name is the only required column, and EF rejects a null Name or one longer than 255
            // characters when saving; Status and TranslationCode get no constraints here.
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Status).HasColumnName("Status");
            Property(t => t.TranslationCode).HasColumnName("TranslationCode");
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

        }
    }
}
