/*
 * Loads the LDAP configuration into a new LDAPConfigDS through ConfigDO, disposing that data
 * object before the filled dataset is returned.
 */
using Selratia.Biz.Datasets;
using Selratia.DataLayer;

namespace Selratia.Biz.UserAdmin
{
    public class AuthenticationHelper
    {
        public static LDAPConfigDS GetLdapConfig()
        {
            LDAPConfigDS ldapConfigDS = new LDAPConfigDS();
            using (ConfigDO configDO = new ConfigDO())
            {
                configDO.GetLDAPConfig(ldapConfigDS);
            }
            return ldapConfigDS;
        }
    }
}
