/*
 * Names a string setting SamlIdpLogoutUrl, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlIdpLogoutUrl : NonWhitebaseString
{
    public SamlIdpLogoutUrl(string str) : base(str)
    {
    }
}
