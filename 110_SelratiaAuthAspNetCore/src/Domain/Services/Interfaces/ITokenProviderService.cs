/*
 * Holds one token that callers can read and replace; it may be null.
 */
namespace Selratia.Auth.AspNetCore.Domain.Services.Interfaces;

public interface ITokenProviderService
{
    string? Token { get; set; }
}
