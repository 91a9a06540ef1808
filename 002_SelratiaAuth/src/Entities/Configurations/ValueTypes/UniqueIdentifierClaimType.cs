/*
 * Names a string setting UniqueIdentifierClaimType, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class UniqueIdentifierClaimType : NonWhitebaseString
{
    public UniqueIdentifierClaimType(string str) : base(str)
    {
    }
}
