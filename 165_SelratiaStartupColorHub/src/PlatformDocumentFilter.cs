/*
 * Swagger operation filter that adds a required header parameter named platform to every
 * documented operation, taking its example value from the PlatformId configuration key so the
 * Swagger UI shows it prefilled.
 */
using Microsoft.Extensions.Configuration;
using Swashbuckle.AspNetCore.SwaggerGen;
using System.Collections.Generic;

namespace Selratia.Startup.ColorHub
{
    public class PlatformDocumentFilter : IOperationFilter
    {
        private readonly IConfiguration configuration;
        public PlatformDocumentFilter(IConfiguration configuration)
        {
            this.configuration = configuration;
        }
        public void Apply(Microsoft.OpenApi.OpenApiOperation operation, OperationFilterContext context)
        {
            // Operations without parameters have a null list, so one is created before adding.
            operation.Parameters ??= new List<Microsoft.OpenApi.IOpenApiParameter>();
            operation.Parameters.Add(new Microsoft.OpenApi.OpenApiParameter
            {
                Name = "platform",
                In = Microsoft.OpenApi.ParameterLocation.Header,
                Required = true,
                Example = configuration["PlatformId"],
                Description = "Platform Id"
            });
        }
    }
}
