/*
 * Maps PropertyEnumeration to the PropertyEnumeration table, where each row is one allowed value
 * of a property type. The key is the pair PropertyTypeId and PropertyValue, not Oid.
 * PropertyTypeId is also the foreign key to the required PropertyType. Column orders 0 to 5 fix
 * the position of each column in the table EF describes.
 */
using System;
using ef = System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PropertyEnumerationMap : ef.EntityTypeConfiguration<PropertyEnumeration>
    {
        public PropertyEnumerationMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => new { t.PropertyTypeId, t.PropertyValue});
            // Properties
            this.Property(t => t.PropertyTypeId)
                .IsRequired()
                .HasMaxLength(20);

            this.Property(t => t.PropertyValue)
                .IsRequired()
                .HasMaxLength(200);

            this.Property(t => t.Label)
                .HasMaxLength(200);

            this.Property(t => t.AllowedParentValuesRegEx)
                .HasMaxLength(1000);

            // Table & Column Mappings
            this.ToTable("PropertyEnumeration", dbSchema);

            // Oid is stored first but is not part of the key. Rows are identified by type and
            // value: a type ID "Color" with values "Red" and "Blue" gives two rows, while a second
            // "Red" under "Color" would repeat an existing key.
            this.Property<System.Guid>(t => t.Oid).HasColumnName("PropertyEnumeration_OID").HasColumnOrder(0);
            
            this.Property(t => t.PropertyTypeId)
                .HasColumnName("PropertyType_ID")
                .HasColumnOrder(1);

            this.Property(t => t.PropertyValue)
                .HasColumnName("PropertyValue")
                .HasColumnOrder(2);

            this.Property(t => t.Label)
                .HasColumnName("Label")
                .HasColumnOrder(3);

            this.Property<Int32>(t => t.SortOrder)
                .HasColumnName("SortOrder")
                .HasColumnOrder(4);

            this.Property(t => t.AllowedParentValuesRegEx).HasColumnName("AllowedParentValuesRegEx")
                .HasColumnOrder(5);

            // Ignores
            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);

            // Relationships
            this.HasRequired(pe => pe.PropertyType)
                .WithMany(pt => pt.PropertyEnumeration)
                .HasForeignKey(pe => pe.PropertyTypeId);
        }
    }
}
