/*
 * Holds the same nullable user id and password shape as the authentication credentials.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class AuthorizationCredentials
{
    public string? UserId { get; set; }
    public string? Password { get; set; }
}
