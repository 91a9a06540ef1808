/*
 * Exchanges a shared secret posted as form data for a signed bearer token. The action reads the
 * request form and compares its "secret" field with the "Secret" configuration setting. Only on an
 * exact match does it build a principal with one claim and pass it to a token factory, which is
 * resolved through the service locator rather than injected. The JSON body is either an object
 * holding the token or a plain message string.
 */
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Pdf;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ServiceLocator = Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Startup.PdfCreator.Controllers
{
    /// <summary>
    /// Authentication endpoint used to issue PDF-creator server JWTs.
    /// </summary>
    /// <remarks>
    /// Validates a shared secret from form data and returns a bearer token with the PDF creator server role.
    /// </remarks>
    [Route("api/auth")]
    public class AuthController : ControllerBase
    {
        /// <summary>
        /// Injected configuration, read once per request to fetch the expected secret.
        /// </summary>
        private readonly IConfigurationManager config;

        /// <summary>
        /// Initializes authentication dependencies.
        /// </summary>
        public AuthController(IConfigurationManager config)
        {
            this.config = config;
        }

        /// <summary>
        /// Validates the shared secret and returns a PDF-creator server JWT.
        /// </summary>
        /// <remarks>
        /// Returns HTTP 401 when the secret is missing or incorrect.
        /// </remarks>
        [HttpPost("")]
        public virtual async Task<ActionResult> AuthAsync(CancellationToken cancellationToken)
        {
            // ReadFormAsync throws when the request body is not form-encoded, so such a request
            // never reaches the 401 branches below.
            IFormCollection formData = await Request.ReadFormAsync(cancellationToken);

            // The implicit StringValues-to-string conversion yields null when the field is absent
            // and joins repeated fields with commas, so "a" sent twice arrives as "a,a".
            string secret = formData["secret"];
            string expectedServerSecret = config.GetSetting("Secret");

            if (string.IsNullOrWhiteSpace(secret))
            {
                // There's no secret. A secret is the new password!
                Response.StatusCode = 401;
                return new JsonResult("No secret given in form data.");
            }

            // Ordinal, case-sensitive equality, so "Abc" does not match a configured "abc" and
            // falls through to the 401 response below.
            if (secret == expectedServerSecret)
            {
                // Now that the secret is validated, build a token for the service

                // Create personnel claims identity
                ClaimsIdentity personnelClaimsIdentity = new();
                // The only claim is the PDF-creator role type with the value "True", so this role
                // is all the issued token asserts about the caller.
                personnelClaimsIdentity.AddClaim(new Claim(PdfCreatorServerRoles.Role, bool.TrueString));

                // Every token issued here carries this same fixed subject, so tokens cannot be
                // told apart by subject.
                string subjectIdentifier = "local";
                
                ClaimsPrincipal claimsPrincipal = new(personnelClaimsIdentity);

                // Resolved on each successful call through the static service locator, so the
                // factory must be registered in that container and not only in the ASP.NET service
                // collection.
                IJwtTokenFactory tokenFactory = ServiceLocator.ObjectFactory.Create<IJwtTokenFactory>();
                string accessToken = await tokenFactory.CreateTokenAsync(claimsPrincipal, subjectIdentifier, false);

                Response.StatusCode = 200;
                // Serialized as an object whose single property takes its name from the local
                // variable, giving {"accessToken": "..."}.
                return new JsonResult(new { accessToken });
            }
            
            Response.StatusCode = 401;
            return new JsonResult("Wrong credentials");
        }
    }
}
