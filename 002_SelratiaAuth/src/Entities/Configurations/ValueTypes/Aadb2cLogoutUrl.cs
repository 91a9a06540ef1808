/*
 * Names a string setting Aadb2cLogoutUrl, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class Aadb2cLogoutUrl : NonWhitebaseString
{
    public Aadb2cLogoutUrl(string str) : base(str)
    {
    }
}
