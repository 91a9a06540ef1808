/*
 * Names a boolean setting ShouldUpdateColibriUser, passed unchanged to BoolValue.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class ShouldUpdateColibriUser : BoolValue
{
    public ShouldUpdateColibriUser(bool b) : base(b)
    {
    }
}
