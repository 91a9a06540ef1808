/*
 * Maps Translation rows to the Translation table of the given schema. The Oid key is stored as
 * Translation_OID, and the three text columns keep their property names.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class TranslationMap: EntityTypeConfiguration<Translation>
    {
        public TranslationMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            // The caps are 10, 1000 and 2000 characters. None of the three strings is marked
            // required, so each column accepts null.
            this.Property(t => t.LanguageCode).HasMaxLength(10);
            this.Property(t => t.TranslationKey).HasMaxLength(1000);
            this.Property(t => t.TranslationText).HasMaxLength(2000);

            this.ToTable("Translation", dbSchema);
            this.Property(t => t.Oid).HasColumnName("Translation_OID");
            this.Property(t => t.LanguageCode).HasColumnName("LanguageCode");
            this.Property(t => t.TranslationKey).HasColumnName("TranslationKey");
            this.Property(t => t.TranslationText).HasColumnName("TranslationText");

            this.Ignore((t) => t.TrackingState);
            this.Ignore((t) => t.ModifiedProperties);
        }
    }
}
