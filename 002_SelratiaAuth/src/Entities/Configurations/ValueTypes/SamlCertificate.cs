/*
 * Names a string setting SamlCertificate, passed unchanged to NonWhitebaseString.
 */
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations.ValueTypes;

public class SamlCertificate : NonWhitebaseString
{
    public SamlCertificate(string str) : base(str)
    {
    }
}
