/*
 * Adds an extension that plugs PdfCreatorMiddleWare into the ASP.NET Core pipeline and returns the
 * same builder for chaining.
 */
using Microsoft.AspNetCore.Builder;

namespace Selratia.Startup.PdfCreator
{
    public static class AspNetPdfCreatorExtension
    {
        public static IApplicationBuilder UsePdfCreatorMiddleWare(this IApplicationBuilder app)
        {
            app.UseMiddleware<PdfCreatorMiddleWare>();
            return app;
        }
    }
}
