/*
 * Exposes a user id through one read-only property for implementing types.
 */
namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface IColibriIdentityDto
    {
        public string UserId { get; }
    }
}
