/*
 * Maps PropertyTypeUserGroup, pairing a property type Oid with a user group Oid, to a table in the
 * given schema.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Abstractions;


namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PropertyTypeUserGroupMap : EntityTypeConfiguration<PropertyTypeUserGroup>
    {
        public PropertyTypeUserGroupMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.PropertyTypeOid)
                .HasColumnName("PropertyTypeOid")
                .IsRequired();
            // Both Oids are required plain columns with no relationship declared, so this mapping
            // creates no foreign key for them.
            Property(t => t.UserGroupOid)
                .HasColumnName("UserGroupOid")
                .IsRequired();

            // Table & Column Mappings
            ToTable("PropertyTypeUserGroup", dbSchema);
        }
    }
}
