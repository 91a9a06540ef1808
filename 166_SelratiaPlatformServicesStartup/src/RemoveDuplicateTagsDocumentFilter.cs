using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Selratia.PlatformServices.Startup
{
    /// <summary>
    /// Removes duplicate tags.
    /// </summary>
    public class RemoveDuplicateTagsDocumentFilter : IDocumentFilter
    {
        /// <summary>
        /// Applies the filter.
        /// </summary>
        /// <param name="swaggerDoc"></param>
        /// <param name="context"></param>
        public void Apply(OpenApiDocument swaggerDoc, DocumentFilterContext context)
            => swaggerDoc.Tags = swaggerDoc.Tags?
            .GroupBy(t => t.Name)
            .Select(g => g.First())
            .ToHashSet();
    }
}
