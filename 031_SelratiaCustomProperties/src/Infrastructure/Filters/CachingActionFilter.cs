/*
 * Caches successful GET results of custom-properties controller actions in memory, per platform,
 * and drops a platform's whole cache when a write to those paths succeeds or a request sends
 * Cache-Control: no-cache. Requests outside the path prefix pass straight through. Each entry is
 * tied to a change token from the shared token store, so invalidating a platform expires all of
 * its entries at once. Only the result value is stored, and hits are replayed with status 200.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.CustomProperties.Domain.Settings;
using Selratia.CustomProperties.Domain.ValueTypes;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;

namespace Selratia.CustomProperties.Infrastructure.Filters
{
    public class CachingActionFilter : IAsyncActionFilter
    {
        private static readonly string[] CacheablePathPrefixes =
        [
            "/api/v2/custom-properties"
        ];

        private IMemoryCache memoryCache;
        private IColibriPlatformProvider platformProvider;
        private CacheInvalidationTokenStore tokenStore;
        private readonly CacheSettings cacheSettings;

        public CachingActionFilter(IMemoryCache memoryCache, IColibriPlatformProvider platformProvider,
            CacheInvalidationTokenStore tokenStore, IOptions<CacheSettings> cacheSettingsOptions)
        {
            this.memoryCache = memoryCache;
            this.platformProvider = platformProvider;
            this.tokenStore = tokenStore;
            cacheSettings = cacheSettingsOptions.Value;
        }

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            var path = context.HttpContext.Request.Path;

            // Matches whole segments and ignores case: "/API/v2/custom-properties/types" matches,
            // "/api/v2/custom-properties-old" does not.
            if (!CacheablePathPrefixes.Any(prefix => path.StartsWithSegments(prefix, StringComparison.OrdinalIgnoreCase)))
            {
                await next();
                return;
            }

            var platform = new Platform(platformProvider.GetPlatformId());

            // This runs before the lookup below, so this GET misses and refills, and every other
            // cached entry of the platform is dropped too.
            if (IsNoCacheRequested(context.HttpContext.Request))
                tokenStore.Invalidate(platform);

            if (!HttpMethods.IsGet(context.HttpContext.Request.Method))
            {
                // Only a write that throws no exception and reports a 2xx status, or no status,
                // clears the platform's cache.
                var resultContext = await next();
                if (resultContext.Exception == null && IsSuccess(resultContext.Result))
                    tokenStore.Invalidate(platform);
                return;
            }

            // The direct cast requires the matched action to come from a controller.
            var controllerDescriptor = (ControllerActionDescriptor)context.ActionDescriptor;
            var controllerName = controllerDescriptor.ControllerName;

            // Example: platform string "P", controller "Types", path "/api/v2/custom-properties/x"
            // and query "?a=1" give "P_Types_/api/v2/custom-properties/x?a=1"; different query
            // strings, even reordered ones, make separate entries.
            var key = $"{platform}_{controllerName}_{context.HttpContext.Request.Path}{context.HttpContext.Request.QueryString}";

            if (memoryCache.TryGetValue(key, out var cachedResult))
            {
                context.Result = new ObjectResult(cachedResult) { StatusCode = 200 };
                return;
            }

            var changeToken = tokenStore.GetChangeToken(platform);
            var executedContext = await next();

            if (executedContext.Exception == null && executedContext.Result is ObjectResult { Value: not null } objectResult && IsSuccess(objectResult))
            {
                var cacheEntryOptions = new MemoryCacheEntryOptions
                {
                    AbsoluteExpirationRelativeToNow = cacheSettings.AbsoluteExpiration,
                    SlidingExpiration = cacheSettings.SlidingExpiration
                };
                // The token, taken before the action ran, ties the entry to the platform's source at
                // read time, so Invalidate expires it before its time limits.
                cacheEntryOptions.AddExpirationToken(changeToken);
                memoryCache.Set(key, objectResult.Value, cacheEntryOptions);
            }
        }

        public static bool IsNoCacheRequested(HttpRequest request)
            => request.Headers.TryGetValue(HeaderNames.CacheControl, out var cacheControl) &&
               CacheControlHeaderValue.TryParse(cacheControl.ToString(), out var cc) &&
               cc.NoCache;

        /// <summary>
        /// A missing result or missing status code counts as success: null passes, 204 passes, 404
        /// fails.
        /// </summary>
        private static bool IsSuccess(IActionResult? result)
            => (result as IStatusCodeActionResult)?.StatusCode is not (< 200 or >= 300);
    }
}
