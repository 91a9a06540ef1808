/*
 * Names a string setting SamlGroupsAttribute, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlGroupsAttribute : NonWhitebaseString
{
    public SamlGroupsAttribute(string str) : base(str)
    {
    }
}
