/*
 * Returns a secret string for a given user name.
 */
namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2
{
    public interface ISpectroClientSecretService
    {
        string GetSecret(string userName);
    }
}
