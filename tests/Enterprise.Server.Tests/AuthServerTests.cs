using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Auth.AspNetCore.ApiKeys;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.Auth.AspNetCore.Infrastructure.Options;
using Selratia.Permissions;
using Xunit;

namespace Enterprise.Server.Tests
{
    public class AuthServerTests
    {
        [Fact]
        public async Task ApiKeyHandlerAcceptsAConfiguredKeyAndRefusesAWrongOne()
        {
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
            var absent = await Authenticate(provider, Defaults.Scheme, _ => { });

            Assert.True(accepted.Succeeded);
            Assert.Equal("reporting", accepted.Principal!.Identity!.Name);
            Assert.False(refused.Succeeded);
            Assert.NotNull(refused.Failure);
            Assert.True(absent.None);
        }

        [Fact]
        public async Task SelratiaHandlerAdmitsOnlyUsersAllowedToConnect()
        {
            var services = new ServiceCollection().AddLogging();
            services.AddAuthentication().AddSelratiaAuthenticationOptions(_ => { });
            using var provider = services.BuildServiceProvider();

            var allowed = await Authenticate(provider, AuthOptionConstants.Scheme, ctx =>
                ctx.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, Permission.ConnectAllowed.Id) })));
            var refused = await Authenticate(provider, AuthOptionConstants.Scheme, ctx =>
                ctx.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, Permission.RecipeR.Id) })));

            Assert.True(allowed.Succeeded);
            Assert.False(refused.Succeeded);
        }

        private static async Task<AuthenticateResult> Authenticate(ServiceProvider provider, string scheme, System.Action<HttpContext> arrange)
        {
            using var scope = provider.CreateScope();
            var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
            arrange(context);
            return await context.AuthenticateAsync(scheme);
        }
    }
}
