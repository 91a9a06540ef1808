/*
 * Runs two ASP.NET Core helpers against a DefaultHttpContext with no server: the remote access
 * blocker and the path builder.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Selratia.Framework.AspNetCore.ApiAccess;
using Selratia.Framework.AspNetCore.Http;
using Xunit;

namespace Enterprise.Tests
{
    public class AspNetCoreTests
    {
        [Theory]
        [InlineData("127.0.0.1", 200, true)]
        [InlineData("192.0.2.10", 403, false)]
        public async Task OnlyLoopbackCallersPassTheRemoteAccessBlocker(string address, int status, bool nextRan)
        {
            var ran = false;
            // The next delegate only records that it ran. Loopback gets 200 and reaches it, while
            // a documentation-range address gets 403 and stops there.
            var middleware = new RemoteAccessBlockerMiddleware(_ => { ran = true; return Task.CompletedTask; });
            var context = new DefaultHttpContext();
            context.Connection.RemoteIpAddress = IPAddress.Parse(address);

            await middleware.InvokeAsync(context);

            Assert.Equal(status, context.Response.StatusCode);
            Assert.Equal(nextRan, ran);
        }

        [Fact]
        public void PathBuilderJoinsSegmentsWithSingleSlashes()
        {
            // Null and bare-slash segments drop out and edge slashes are trimmed.
            Assert.Equal("api/v1/items", SelratiaHttpPathBuilder.CreatePath("/api/", null, "/", "v1", "items/"));
        }
    }
}
