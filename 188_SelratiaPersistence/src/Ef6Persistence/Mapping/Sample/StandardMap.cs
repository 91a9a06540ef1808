/*
 * Maps the Standard type into the Sample table of the given schema, adding the Offset_ columns, an
 * expiration date and an optional link to a Whitebase, whose Standards collection lists it.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample
{
    public class StandardMap : EntityTypeConfiguration<Standard>
    {
        public StandardMap(string dbSchema)
        {
            //Table & Column Mappings
            this.ToTable("Sample", dbSchema);

            this.Property(t => t.Offset_L).HasColumnName("Offset_L");
            this.Property(t => t.Offset_a).HasColumnName("Offset_a");
            this.Property(t => t.Offset_b).HasColumnName("Offset_b");
            this.Property(t => t.Offset_C).HasColumnName("Offset_C");
            this.Property(t => t.Offset_h).HasColumnName("Offset_h");
            this.Property(t => t.Offset_Gloss).HasColumnName("Offset_Gloss");
            this.Property(t => t.ExpirationDate).HasColumnName("ExpirationDate");
            // The Whitebase_SampleOID column refers to a Whitebase, which WhitebaseMap also stores
            // in the Sample table, so this link points from one Sample row to another. A null
            // value means the standard has no whitebase.
            this.Property(t => t.WhitebaseOid).HasColumnName("Whitebase_SampleOID");

            //Relationship
            this.HasOptional(t => t.Whitebase).WithMany(t => t.Standards).HasForeignKey(t => t.WhitebaseOid);
        }
    }
}
