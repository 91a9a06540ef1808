#if NETCOREAPP
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;

namespace ObriLin.Web.Extensions
{
    public static class EndPointRouteBuilderExtensions
    {
        public static IEndpointRouteBuilder MapObriLin(this IEndpointRouteBuilder endpointRouteBuilder)
        {
            // Browsers must connect to this exact path.
            endpointRouteBuilder.MapHub<RamphastosHub>("/belvanoHub");
            return endpointRouteBuilder;
        }
    }
}
#endif
