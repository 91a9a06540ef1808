/*
 * Maps Supplier entities to the Supplier table of the given schema, setting length limits on its
 * text columns, and requires a name. Columns share their property names, except the key, which is
 * stored in Supplier_OID.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class SupplierMap : EntityTypeConfiguration<Supplier>
    {
        public SupplierMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Suppliercode)
                .HasMaxLength(100);

            // Name is the only required property, and EF validation rejects a null Name on save.
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(255);

            Property(t => t.Alias)
                .HasMaxLength(255);

            Property(t => t.ContactEMail)
                .HasMaxLength(100);

            Property(t => t.ContactName)
                .HasMaxLength(255);

            // HyperLink allows up to 2000 characters; Suppliercode and ContactEMail are capped at
            // 100 and the other text columns at 255, and EF rejects longer values at save time.
            Property(t => t.HyperLink)
                .HasMaxLength(2000);

            //Table & Column mappings
            ToTable("Supplier", dbSchema);
            Property(t => t.Oid).HasColumnName("Supplier_OID");
            Property(t => t.Suppliercode).HasColumnName("Suppliercode");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Alias).HasColumnName("Alias");
            Property(t => t.ContactEMail).HasColumnName("ContactEMail");
            Property(t => t.ContactName).HasColumnName("ContactName");
            Property(t => t.PartnerStatus).HasColumnName("PartnerStatus");
            Property(t => t.HyperLink).HasColumnName("HyperLink");
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

        }
    }
}
