/*
 * Login kinds. The first four are explicit (0 to 3), and TrustedConnection, SingleSignOn and
 * AzureActiveDirectory become 4, 5 and 6.
 */
namespace Selratia.Domain.Constants
{
    public enum ColibriLoginEnum
    {
        ColibriUserAndPassword = 0,
        ActiveDirectory = 1,
        SamlSso = 2,
        AadB2c = 3,
        TrustedConnection,
        SingleSignOn,
        AzureActiveDirectory,
    }
}
