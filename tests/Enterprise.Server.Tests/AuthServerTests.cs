/*
 * Exercises three ways of authenticating. The API key scheme reads keys from configuration and the
 * X-Api-Key header. The Selratia scheme judges a user already placed on the context by its role
 * claims. The full pipeline checks a JWT made by IJwtTokenFactory for platform "p1". The first two
 * tests call a scheme directly through Authenticate, with one scope and one fresh context per
 * call. The third builds the middleware with UseSelratiaAuthAspNetCoreInRightOrder and reads the
 * status code a terminal handler sets.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.AspNetCore.ApiKeys;
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.Auth.AspNetCore.Infrastructure.Options;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Web.Services;
using Selratia.Permissions;
using Xunit;

namespace Enterprise.Server.Tests
{
    public class AuthServerTests
    {
        [Fact]
        public async Task ApiKeyHandlerAcceptsAConfiguredKeyAndRefusesAWrongOne()
        {
            // Binds as one array element: a single key, "k-123", owned by "reporting".
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["ApiKeys:0:Owner"] = "reporting",
                ["ApiKeys:0:Key"] = "k-123",
            }).Build();
            var services = new ServiceCollection().AddLogging().AddSingleton<IConfiguration>(configuration);
            services.AddApiKeyAuthentication();
            using var provider = services.BuildServiceProvider();

            var accepted = await Authenticate(provider, Defaults.Scheme, ctx => ctx.Request.Headers["X-Api-Key"] = "k-123");
            var refused = await Authenticate(provider, Defaults.Scheme, ctx => ctx.Request.Headers["X-Api-Key"] = "k-999");
            // No header at all must give no result rather than a failure, which is what
            // absent.None checks.
            var absent = await Authenticate(provider, Defaults.Scheme, _ => { });

            Assert.True(accepted.Succeeded);
            Assert.Equal("reporting", accepted.Principal!.Identity!.Name);
            Assert.False(refused.Succeeded);
            Assert.NotNull(refused.Failure);
            // Succeeded, Failure and None tell apart a match, a wrong key and a missing one; the
            // owner becomes the identity name.
            Assert.True(absent.None);
        }

        [Fact]
        public async Task SelratiaHandlerAdmitsOnlyUsersAllowedToConnect()
        {
            var services = new ServiceCollection().AddLogging();
            services.AddAuthentication().AddSelratiaAuthenticationOptions(_ => { });
            using var provider = services.BuildServiceProvider();

            // The user is put on the context before authenticating. Only a role claim holding
            // ConnectAllowed's id admits them; a RecipeR role alone is refused.
            var allowed = await Authenticate(provider, AuthOptionConstants.Scheme, ctx =>
                ctx.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, Permission.ConnectAllowed.Id) })));
            var refused = await Authenticate(provider, AuthOptionConstants.Scheme, ctx =>
                ctx.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, Permission.RecipeR.Id) })));

            Assert.True(allowed.Succeeded);
            Assert.False(refused.Succeeded);
        }

        [Fact]
        public async Task AuthPipelineAdmitsATokenSignedWithThePlatformKeyAndRefusesATamperedOne()
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["Jwt:p1:JwtKey:KeyId"] = "p1",
                ["Jwt:p1:JwtKey:KeyBase64"] = "a-test-signing-key-of-32-bytes!!",
                ["Jwt:p1:JwtIssuer"] = "selratia",
                ["Jwt:p1:JwtAudience"] = "selratia",
            }).Build();
            // LicenseManagerWeb is registered as ILicenseManager alongside the Selratia auth
            // registrations.
            var services = new ServiceCollection().AddLogging().AddSingleton<IConfiguration>(configuration)
                .AddSingleton<ILicenseManager, LicenseManagerWeb>();
            services.AddSelratiaAuthAspNetCore().AddSelratiaAuthentication();
            using var provider = services.BuildServiceProvider();
            var app = new ApplicationBuilder(provider);
            app.UseSelratiaAuthAspNetCoreInRightOrder();
            // The terminal handler maps the default scheme's result to 200 when it succeeds and
            // 401 otherwise, so the status code alone reports the outcome.
            app.Run(async ctx => ctx.Response.StatusCode = (await ctx.AuthenticateAsync()).Succeeded ? 200 : 401);
            var pipeline = app.Build();

            string token;
            // The token is created in its own scope, carries the name "ann" and the ConnectAllowed
            // role, and is made for platform "p1", the section configured above.
            using (var scope = provider.CreateScope())
                token = await scope.ServiceProvider.GetRequiredService<IJwtTokenFactory>().CreateTokenAsync(new ClaimsPrincipal(new ClaimsIdentity(new[]
                    { new Claim(ClaimTypes.Name, "ann"), new Claim(ClaimTypes.Role, Permission.ConnectAllowed.Id) })), "p1", false);

            async Task<int> Send(string bearer)
            {
                using var scope = provider.CreateScope();
                var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
                provider.GetRequiredService<IHttpContextAccessor>().HttpContext = context; // as the host does
                context.Request.Headers["Authorization"] = "Bearer " + bearer;
                // The platform header names the same "p1" the token was created for.
                context.Request.Headers["platform"] = "p1";
                await pipeline(context);
                return context.Response.StatusCode;
            }

            Assert.Equal(200, await Send(token));
            // A JWT ends with its signature segment, so replacing the last two characters breaks
            // the signature and the pipeline must answer 401.
            Assert.Equal(401, await Send(token.Substring(0, token.Length - 2) + "xx"));
        }

        /// <summary>
        /// Each call gets a new scope and a new DefaultHttpContext. arrange sets headers or the
        /// user before the named scheme authenticates.
        /// </summary>
        private static async Task<AuthenticateResult> Authenticate(ServiceProvider provider, string scheme, System.Action<HttpContext> arrange)
        {
            using var scope = provider.CreateScope();
            var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
            arrange(context);
            return await context.AuthenticateAsync(scheme);
        }
    }
}
