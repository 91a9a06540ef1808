/*
 * Represents the next pipeline step, invoked with an IHttpContext instead of the framework's own
 * context.
 */
namespace Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

public interface IRequestDelegate
{
    Task InvokeAsync(IHttpContext context);
}
