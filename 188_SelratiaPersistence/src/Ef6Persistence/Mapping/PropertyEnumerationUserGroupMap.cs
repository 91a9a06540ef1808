/*
 * Maps PropertyEnumerationUserGroup, which pairs a property enumeration Oid with a user group Oid,
 * to a table in the given schema.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Abstractions;


namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PropertyEnumerationUserGroupMap : EntityTypeConfiguration<PropertyEnumerationUserGroup>
    {
        public PropertyEnumerationUserGroupMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.PropertyEnumerationOid)
                .HasColumnName("PropertyEnumerationOid")
                .IsRequired();

            // Both Oids are required plain columns; no relationship is declared here, so this
            // mapping creates no foreign key for either.
            Property(t => t.UserGroupOid)
                .HasColumnName("UserGroupOid")
                .IsRequired();

            // Table & Column Mappings
            ToTable("PropertyEnumerationUserGroup", dbSchema);
        }
    }
}
