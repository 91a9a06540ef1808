using Microsoft.AspNetCore.Http;
using Selratia.Auth.AspNetCore.Domain.Models.Interfaces;

namespace Selratia.Auth.AspNetCore.Domain.Models;

internal class SelratiaRequestDelegate(
    RequestDelegate requestDelegate) : IRequestDelegate
{
    /// <summary>
    /// Only accepts contexts created as SelratiaHttpContext; any other implementation throws
    /// InvalidCastException.
    /// </summary>
    public Task InvokeAsync(IHttpContext context)
    {
        return requestDelegate.Invoke(((SelratiaHttpContext)context).HttpContext);
    }
}
