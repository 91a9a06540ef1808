/*
 * Maps the PropertyEnumerationTranslation entity to a table of the same name in the schema passed
 * to the constructor, keyed by Oid, with every column named explicitly and two tracking properties
 * kept out of the database.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Abstractions;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PropertyEnumerationTranslationMap : EntityTypeConfiguration<PropertyEnumerationTranslation>
    {
        public PropertyEnumerationTranslationMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.PropertyEnumerationOid)
                .IsRequired();

            // Ten characters caps the language code; EF6 uses the limit for the generated column
            // size and, when validation is on, rejects longer values on save.
            Property(t => t.LanguageCode)
                .HasMaxLength(10);

            Property(t => t.TranslationText)
                .HasMaxLength(2000);

            // Table & Column Mappings
            ToTable("PropertyEnumerationTranslation", dbSchema);
            Property(t => t.Oid).HasColumnName("Oid");
            Property(t => t.LanguageCode).HasColumnName("LanguageCode");
            Property(t => t.PropertyEnumerationOid).HasColumnName("PropertyEnumerationOid");
            Property(t => t.TranslationText).HasColumnName("TranslationText");

            // Ignores
            Ignore(t => t.TrackingState);
            // TrackingState and ModifiedProperties live in memory only; without these ignores EF
            // would try to map them to columns.
            Ignore(t => t.ModifiedProperties);
        }
    }
}
