/*
 * Names a string setting SamlIdpUrl, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlIdpUrl : NonWhitebaseString
{
    public SamlIdpUrl(string str) : base(str)
    {
    }
}
