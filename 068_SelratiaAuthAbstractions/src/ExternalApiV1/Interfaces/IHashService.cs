/*
 * Turns a string into its SHA-256 hash, returned as a string.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface IHashService
    {
        string Sha256Hash(string toBeHashed);
    }
}
