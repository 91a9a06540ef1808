/*
 * This ASP.NET Core middleware turns the Authorization header into a ClaimsPrincipal for the
 * authorization filter to use later. It splits the header on spaces and hands the second part to
 * an IJwtTokenReader resolved through DiContainer, together with the platform id from
 * IColibriPlatformProvider. On success it adds the PdfCreatorServerRoles.Role claim that
 * PdfColibriAuthorizeAttribute checks. The result, or null when reading fails, is stored in
 * HttpContext.Items["User"]. The request then continues to the next delegate either way, which
 * leaves rejection to the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Pdf;
using Selratia.Framework.Interfaces;
using Microsoft.AspNetCore.Http;

namespace Selratia.Startup.PdfCreator
{
    public class PdfCreatorMiddleWare
    {
        private readonly RequestDelegate next;

        private readonly IColibriLoggerSingleton logger;

        public PdfCreatorMiddleWare(RequestDelegate next, IColibriLoggerSingleton logger)
        {
            this.next = next;
            this.logger = logger;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            var authHeader = context.Request.Headers["Authorization"];
            string[] strings = authHeader.ToString()?.Split(' ');

            // A header such as "Bearer abc" splits into two parts. An absent header becomes one
            // empty part, so Items["User"] is left unset.
            if (strings != null &&
                strings.Length >= 2)
            {
                string token = authHeader.ToString().Split(' ').ElementAtOrDefault(1) ?? "";

                ClaimsPrincipal? principal = await TryReadJwtTokenAsync(token);

                if (principal != null)
                {
                    var claims = new List<Claim>(principal.Claims);
                    // The rebuilt identity is created without an authentication type, so its
                    // IsAuthenticated is false; the filter relies only on this added claim.
                    claims.Add(new Claim(PdfCreatorServerRoles.Role, "{4C2DEF9A-F888-4E7A-841C-AF3E7C18E917}"));
                    principal = new ClaimsPrincipal(new ClaimsIdentity(claims));
                }

                context.Items["User"] = principal;
            }

            await next(context);
        }

        /// <summary>
        /// Both services are resolved per call through DiContainer scopes. Any exception from
        /// resolving them or from reading the token is logged as a warning and turned into null, so
        /// a bad token never stops the pipeline.
        /// </summary>
        private async Task<ClaimsPrincipal?> TryReadJwtTokenAsync(string token)
        {
            try
            {
                var provider = DiContainer.CreateScoped<IColibriPlatformProvider>();
                string platformId = provider.GetPlatformId();

                var reader = DiContainer.CreateScoped<IJwtTokenReader>();

                ClaimsPrincipal principal = await reader.ReadJwtTokenAsync(token, platformId, false);

                return principal;
            }

            catch (Exception ex)
            {
                logger.Warn("Could not read JWT token for PDF creator request.", ex);

                return null;
            }
        }
    }
}
