/*
 * Names a boolean setting SamlForceAuthn, passed unchanged to BoolValue.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlForceAuthn : BoolValue
{
    public SamlForceAuthn(bool b) : base(b)
    {
    }
}
