/*
 * Minimal request abstraction that exposes only its header collection.
 */
namespace Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

public interface IHttpRequest
{
    IHttpHeaders Headers { get; }
}
