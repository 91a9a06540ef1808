/*
 * Issues token pairs at POST /token without prior authentication. Login reads the form and
 * branches on grant_type: it either checks a user name and encrypted password against the database
 * login, or it validates a posted refresh token. Both paths end in CreateTokensAsync, which builds
 * a new refresh token and a JWT access token from the resulting ClaimsPrincipal and returns them
 * as one JSON string. Failures map to 401, an unknown grant type to 400, and other exceptions to
 * 500.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Services.Auth;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [AllowAnonymous]
    [Route("token")]

    public class AuthController : ControllerBase
    {
        private readonly IColibriDbLogin selratiaDbLogin;
        private readonly IColibriLoggerSingleton logger;
        private readonly IJwtTokenFactory jwtTokenFactory;

        private readonly SelratiaRefreshTokenService selratiaRefreshTokenService;

        public AuthController(
            IColibriLoggerSingleton logger,
            IColibriDbLogin selratiaDbLogin,
            SelratiaRefreshTokenService selratiaRefreshTokenService,
            IJwtTokenFactory jwtTokenFactory)
        {
            this.logger = logger;
            this.selratiaDbLogin = selratiaDbLogin;
            this.selratiaRefreshTokenService = selratiaRefreshTokenService;
            this.jwtTokenFactory = jwtTokenFactory;
        }

        [HttpPost]
        public async Task<ActionResult<string>> Login(CancellationToken ct = default)
        {
            try
            {
                var form = await Request.ReadFormAsync(ct);
                var grantType = (string)form["grant_type"];

                switch (grantType)
                {
                    case "password":
                    {
                        var username = (string)form["username"];
                        var encryptedPw = (string)form["password"];

                        var response = await selratiaDbLogin.DoColibriLoginAndGetClaimsPrincipalAsync(
                            new ColibriDbCredentialEncryptedPwDto
                            {
                                UserId = username ?? "",
                                EncryptedPassword = encryptedPw ?? ""
                            },
                            ct);

                        // A null response is treated like an unsuccessful one; its ErrorMessage is
                        // sent when present, otherwise "Login failed".
                        if (response is null || !response.Success)
                        {
                            return StatusCode(401, response?.ErrorMessage ?? "Login failed");
                        }

                        return await CreateTokensAsync(response.ClaimsPrincipal, ct);
                    }

                    case "refresh_token":
                    {
                        var refreshToken = (string)form["refresh_token"];

                        // An absent refresh_token field is checked as an empty string, and a
                        // failed check returns the service's own message with 401.
                        var response = selratiaRefreshTokenService.CheckAndRetrieve(refreshToken ?? "");

                        if (!response.Success)
                        {
                            return StatusCode(401, response.Message);
                        }

                        return await CreateTokensAsync(response.Principal, ct);
                    }

                    default:
                        return StatusCode(400, "Unsupported grant-type");
                }
            }
            catch (ArgumentException e)
            {
                // This handler comes before the general Exception handler, so argument errors from
                // the login or token services answer 401 rather than 500.
                logger.Error(e.Message, e);
                return StatusCode(401, e.Message);
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
                return StatusCode(500, e.Message);
            }
        }

        private async Task<string> CreateTokensAsync(ClaimsPrincipal claimsPrincipal, CancellationToken ct = default)
        {
            // SingleOrDefault passes null when the principal has no identity and throws
            // InvalidOperationException when it has several; Login's general handler turns that
            // exception into a 500.
            var refreshToken = selratiaRefreshTokenService.CreateRefreshToken(
                claimsPrincipal.Identities.SingleOrDefault(),
                DateTimeOffset.UtcNow);

            // The header key must equal "platform" exactly, since == on strings is case-sensitive.
            // With no such header, the default pair's empty value yields a null platform.
            var platform = Request.Headers.FirstOrDefault(i => i.Key == "platform").Value.FirstOrDefault();

            var claimsResponse = new
            {
                AccessToken = await jwtTokenFactory.CreateTokenAsync(claimsPrincipal, platform, false, ct),
                RefreshToken = refreshToken
            };

            // Newtonsoft keeps the anonymous object's property names, giving a body shaped like
            // {"AccessToken":…,"RefreshToken":…}.
            var result = JsonConvert.SerializeObject(claimsResponse);

            return result;
        }
    }
}
