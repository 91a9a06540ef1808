/*
 * Stores SharedBlob entities in the SharedBlob table of the given schema, with the key in
 * SharedBlob_OID and the Type, Hashkey and Data columns.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SharedBlob;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class SharedBlobMap : EntityTypeConfiguration<SharedBlob>
    {
        public SharedBlobMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Type)
                .HasMaxLength(100);

            // Type and Hashkey are capped at 100 and 200 characters, and EF validation rejects
            // longer values on save; Data has no limit set here.
            Property(t => t.Hashkey)
                .HasMaxLength(200);

            //Table & Column mappings
            ToTable("SharedBlob", dbSchema);
            Property(t => t.Oid).HasColumnName("SharedBlob_OID");
            Property(t => t.Type).HasColumnName("Type");
            Property(t => t.Hashkey).HasColumnName("Hashkey");
            Property(t => t.Data).HasColumnName("Data");
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
