/*
 * Carries the user id, unencrypted password and platform id taken by the plain-credential
 * overloads of IColibriDbLogin.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class ColibriDbCredentialDto
    {
        public string UserId { get; set; }
        public string Password { get; set; }
        public string PlatformId { get; set; }
    }
}
