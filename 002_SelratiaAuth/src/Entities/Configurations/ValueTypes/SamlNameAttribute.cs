/*
 * Names a string setting SamlNameAttribute, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlNameAttribute : NonWhitebaseString
{
    public SamlNameAttribute(string str) : base(str)
    {
    }
}
