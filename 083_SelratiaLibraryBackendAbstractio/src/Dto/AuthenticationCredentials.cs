/*
 * Carries a user id and password pair, both nullable, with no validation.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class AuthenticationCredentials
{
    public string? UserId { get; set; }
    public string? Password { get; set; }
}
