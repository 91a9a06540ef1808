/*
 * Names a boolean setting AllowToDisableSso, passed unchanged to BoolValue.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class AllowToDisableSso : BoolValue
{
    public AllowToDisableSso(bool b) : base(b)
    {
    }
}
