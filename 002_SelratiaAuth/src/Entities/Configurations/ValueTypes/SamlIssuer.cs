/*
 * Names a string setting SamlIssuer, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlIssuer : NonWhitebaseString
{
    public SamlIssuer(string str) : base(str)
    {
    }
}
