/*
 * Names a string setting SamlServiceUrl, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlServiceUrl : NonWhitebaseString
{
    public SamlServiceUrl(string str) : base(str)
    {
    }
}
