/*
 * Names a boolean setting IsEnabled, passed unchanged to BoolValue.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class IsEnabled : BoolValue
{
    public IsEnabled(bool b) : base(b)
    {
    }
}
