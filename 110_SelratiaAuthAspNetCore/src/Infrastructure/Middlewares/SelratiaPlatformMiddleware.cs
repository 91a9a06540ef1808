/*
 * Determines the request's platform id from the first source that yields one and stores it with
 * SetPlatformId on the injected platform provider. The request header is tried first, then the
 * query parameter, then, only when UseLegacyPlatformGuessing is set, the request path. Each Try
 * method returns true once it has stored an id, and InvokeAsync stops at the first true. Null or
 * whitespace values count as absent. If no source matches, the provider is left untouched.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.AspNetCore.Domain.Models;
using Selratia.Auth.AspNetCore.Domain.Models.Interfaces;
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.AspNetCore.Infrastructure.Middlewares;

public class SelratiaPlatformMiddleware
{
    private readonly ILogger<SelratiaPlatformMiddleware> logger;
    private readonly RequestDelegate next;
    private readonly IOldPlatformExtractor oldPlatformExtractor;
    private readonly IRequestHeaderPlatformExtractor requestHeaderPlatformExtractor;
    private readonly IRequestQueryParameterPlatformExtractor requestQueryParameterPlatformExtractor;

    public SelratiaPlatformMiddleware(RequestDelegate next, ILogger<SelratiaPlatformMiddleware> logger, IRequestHeaderPlatformExtractor requestHeaderPlatformExtractor,
        IOldPlatformExtractor oldPlatformExtractor, IRequestQueryParameterPlatformExtractor requestQueryParameterPlatformExtractor)
    {
        this.next = next;
        this.requestHeaderPlatformExtractor = requestHeaderPlatformExtractor;
        this.oldPlatformExtractor = oldPlatformExtractor;
        this.requestQueryParameterPlatformExtractor = requestQueryParameterPlatformExtractor;
        this.logger = logger;
    }

    /// <summary>
    /// Order decides precedence: a header of "p1" with a query value of "p2" stores "p1". Every
    /// early return still passes through finally, so next is awaited once. Extractor exceptions are
    /// logged and the request continues.
    /// </summary>
    public async Task InvokeAsync(HttpContext context, IColibriPlatformProvider platformProvider, IColibriPlatformSettings selratiaPlatformSettings)
    {
        try
        {
            // Get from request-header

            if (TryGetPlatformFromRequestHeader(context, platformProvider)) return;
            if (TryGetPlatformFromRequestQueryParameter(context, platformProvider)) return;

            // With legacy guessing off, control falls out of the if and no platform is set.
            if (selratiaPlatformSettings.UseLegacyPlatformGuessing)
            {
                logger.LogDebug("Configured to guess platform from request URI.");

                if (TryGetPlatformFromRequestPath(context, platformProvider)) return;

                logger.LogDebug("No platform from request path.");
                return;
            }
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Error when retrieving and setting platform.");
        }
        finally
        {
            await next(context);
        }
    }

    /// <summary>
    /// Hands the raw path value to oldPlatformExtractor. A null or whitespace result means no
    /// match.
    /// </summary>
    private bool TryGetPlatformFromRequestPath(HttpContext context, IColibriPlatformProvider platformProvider)
    {
        var path = context.GetRequestPathValue();

        logger.LogDebug("Try to guess platform from request path '{path}'.", path);

        var platformIdFromRequestPath = oldPlatformExtractor.TryGetPlatformFromRequestPath(path);

        if (string.IsNullOrWhiteSpace(platformIdFromRequestPath)) return false;

        logger.LogDebug("Found platform '{id}' in the request URI.", platformIdFromRequestPath);

        platformProvider.SetPlatformId(platformIdFromRequestPath);

        return true;
    }

    private bool TryGetPlatformFromRequestQueryParameter(HttpContext context, IColibriPlatformProvider platformProvider)
    {
        // The query extractor is given a SelratiaHttpContext wrapper, while the header extractor
        // below is given only a SelratiaHttpRequest wrapper.
        var platformFromQueryParameter = requestQueryParameterPlatformExtractor.GetPlatform(new SelratiaHttpContext(context));

        if (string.IsNullOrWhiteSpace(platformFromQueryParameter)) {
            logger.LogDebug("No platform in the query parameter.");
            return false;
        }

        logger.LogDebug("Found platform '{id}' in the query parameter.", platformFromQueryParameter);

        platformProvider.SetPlatformId(platformFromQueryParameter);

        return true;        
    }
    
    private bool TryGetPlatformFromRequestHeader(HttpContext context, IColibriPlatformProvider platformProvider)
    {
        var platformFromRequestHeader = requestHeaderPlatformExtractor.GetPlatform(new SelratiaHttpRequest(context.Request));

        if (string.IsNullOrWhiteSpace(platformFromRequestHeader))
        {
            logger.LogDebug("No platform in the request header.");
            return false;
        }

        logger.LogDebug("Found platform '{id}' in the request header.", platformFromRequestHeader);

        platformProvider.SetPlatformId(platformFromRequestHeader);

        return true;
    }
}
