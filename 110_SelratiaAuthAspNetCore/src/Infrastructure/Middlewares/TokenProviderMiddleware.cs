/*
 * Takes the token from the Authorization header, falling back to an access token in the query
 * string, and stores it on ITokenProviderService, where SelratiaJwtMiddleware reads it.
 */
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.AspNetCore.Infrastructure.Middlewares;

public class TokenProviderMiddleware
{
    private readonly ILogger<TokenProviderMiddleware> logger;
    private readonly RequestDelegate next;

    public TokenProviderMiddleware(RequestDelegate next, ILogger<TokenProviderMiddleware> logger)
    {
        this.next = next;
        this.logger = logger;
    }

    public async Task InvokeAsync(HttpContext context, ITokenProviderService tokenProviderService)
    {
        try
        {
            var token = context.GetTokenFromAuthorizationHeader();

            // The header wins. The query string is consulted only when the header yields null or
            // empty.
            if (string.IsNullOrEmpty(token))
            {
                if (logger.IsEnabled(LogLevel.Debug)) logger.LogDebug("No token in authorization header.");

                var queryToken = context.GetAccessTokenFromQuery();

                if (!string.IsNullOrEmpty(queryToken))
                    token = queryToken;
                else if (logger.IsEnabled(LogLevel.Debug)) logger.LogDebug("No token in query.");
            }

            // Assigned even when both sources were empty, so the service's Token then holds that
            // null or empty value.
            tokenProviderService.Token = token;
        }
        catch (Exception e)
        {
            // A failure here leaves Token unassigned, and the request still continues.
            logger.LogWarning(e, "Could not retrieve token from request.");
        }
        finally
        {
            await next(context);
        }
    }
}
