/*
 * Holds the current platform id through a getter and a setter, so one component can set it and
 * another can read it.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface IColibriPlatformProvider
    {
        string GetPlatformId();
        void SetPlatformId(string platformId);
    }
}
