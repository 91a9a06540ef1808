using Microsoft.AspNetCore.Builder;

namespace ObriLin.Web.Extensions
{
    public static class ApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseObriLin(this IApplicationBuilder app)
        {
#if NETCOREAPP
#pragma warning disable ASP0014 // Suggest using top level route registrations
            // Authorization must run before the hub endpoint so the policy registered in
            // AddObriLin applies.
            app.UseAuthorization();
#pragma warning restore ASP0014 // Suggest using top level route registrations
#endif

            // Replaces any provider built from the collection with the application's own, so
            // static lookups share its singletons.
            ServiceCollectionExtensions.ServiceProvider = app.ApplicationServices;
            return app;
        }
    }
}
