/*
 * Configures how Entity Framework 6 stores LdapConfig in an LDAPConfig table of the given schema.
 * The key column is named LDAPConfig_OID, two string columns get length limits, and collection and
 * change-tracking members are kept out of the table.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class LDAPConfigMap : EntityTypeConfiguration<LdapConfig>
    {
        /// <summary>
        /// The basic constructor of LDAPConfig
        /// </summary>
        /// <param name="dbSchema">Scheme name</param>
        public LDAPConfigMap( string dbSchema )
        {
            // Primary Key
            HasKey(t => t.Oid);
            // Root and GroupPattern columns are capped at 300 characters; DomainPrefix is given no
            // limit here.
            Property(t => t.Root)
                .HasMaxLength(300);
            Property(t => t.GroupPattern)
                .HasMaxLength(300);

            // Table & Column Mappings
            ToTable("LDAPConfig", dbSchema);
            Property(t => t.Oid).HasColumnName("LDAPConfig_OID");
            Property(t => t.Root).HasColumnName("Root");
            Property(t => t.GroupPattern).HasColumnName("GroupPattern");
            Property(t => t.DomainPrefix ).HasColumnName("DomainPrefix");
            Property(t => t.TokenAuthenticationOnly ).HasColumnName("TokenAuthenticationOnly");

			// Properties not Mapped
		    Ignore( t => t.AdGroups );
            Ignore( t => t.TrackingState );
            Ignore( t => t.ModifiedProperties );
        }
    }
}
