/*
 * Names a string setting Aadb2cLoginUrl, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class Aadb2cLoginUrl : NonWhitebaseString
{
    public Aadb2cLoginUrl(string str) : base(str)
    {
    }
}
