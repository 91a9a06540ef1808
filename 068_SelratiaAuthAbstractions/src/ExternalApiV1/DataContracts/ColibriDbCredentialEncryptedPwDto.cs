/*
 * Same shape as ColibriDbCredentialDto, but with the password in encrypted form; IColibriDbLogin
 * has overloads for both.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class ColibriDbCredentialEncryptedPwDto
    {
        public string UserId { get; set; }
        public string EncryptedPassword { get; set; }
        public string PlatformId { get; set; }
    }
}
