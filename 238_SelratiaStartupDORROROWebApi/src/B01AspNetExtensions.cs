/*
 * Adds an extension that inserts RequireB01UserLoggedInHandler as middleware and returns the same
 * builder so calls can be chained.
 */
using Selratia.DORRORO.Selratia.Services.WebApi;
using Microsoft.AspNetCore.Builder;

namespace Selratia.Startup.DORRORO.WebApi;

public static class B01AspNetExtensions
{
    public static IApplicationBuilder UseB01UserLoggedInHandler(this IApplicationBuilder app)
    {
        app.UseMiddleware<RequireB01UserLoggedInHandler>();
        return app;
    }
}
