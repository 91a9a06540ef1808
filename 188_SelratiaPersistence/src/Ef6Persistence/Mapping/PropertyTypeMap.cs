/*
 * Maps PropertyType, the definition of a custom property with its limits, pattern, label and
 * default, to the PropertyType table in the given schema. Its key is the string PropertyTypeId
 * rather than Oid, and PropertyMap points its foreign key at that string.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;


namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PropertyTypeMap : EntityTypeConfiguration<PropertyType>
    {
        public PropertyTypeMap(string dbSchema)
        {
            // Oid is an ordinary column here, not the key; HasColumnOrder(0) puts it first when EF
            // creates the table, ahead of the key column.
            Property(t => t.Oid)
                .HasColumnName("PropertyType_OID")
                .HasColumnOrder(0);

            // PropertyTypeId is the key; changing its type or its 20-character length also
            // requires changing Property.PropertyTypeId in PropertyMap, which references it.
            HasKey(t => t.PropertyTypeId);
            Property(t => t.PropertyTypeId)
                .IsRequired()
                .HasMaxLength(20);

            Property(t => t.TableName)
                .IsRequired()
                .HasMaxLength(100);

            Property(t => t.MinValue)
                .HasMaxLength(50);

            Property(t => t.MaxValue)
                .HasMaxLength(50);

            Property(t => t.RegEx)
                .HasMaxLength(1000);

            Property(t => t.DefaultLabel)
                .IsRequired()
                .HasMaxLength(100);

            Property(t => t.DefaultValue)
                .HasMaxLength(2000);

            Property(t => t.ParentId)
                .HasMaxLength(1000);

            Property(t => t.ParentValueRegEx)
                .HasMaxLength(50);

            // Table & Column Mappings
            ToTable("PropertyType", dbSchema);

            Property(t => t.PropertyTypeId).HasColumnName("PropertyType_ID");
            Property(t => t.TableName).HasColumnName("TableName");
            // DataType, SortOrder, Private and Mandatory get only a column name, so their column
            // types and nullability follow EF conventions for their CLR types.
            Property(t => t.DataType).HasColumnName("DataType");
            Property(t => t.MinValue).HasColumnName("MinValue");
            Property(t => t.MaxValue).HasColumnName("MaxValue");
            Property(t => t.RegEx).HasColumnName("RegEx");
            Property(t => t.DefaultLabel).HasColumnName("DefaultLabel");
            Property(t => t.SortOrder).HasColumnName("SortOrder");
            Property(t => t.Private).HasColumnName("Private");
            Property(t => t.Mandatory).HasColumnName("Mandatory");
            Property(t => t.DefaultValue).HasColumnName("DefaultValue");
            Property(t => t.ParentId).HasColumnName("ParentId");
            Property(t => t.ParentValueRegEx).HasColumnName("ParentValueRegEx");

            // Ignores
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
        }
    }
}
