/*
 * Adds a required "platform" request header parameter, with an example value, to every operation
 * in the generated Swagger document.
 */
using Swashbuckle.AspNetCore.SwaggerGen;
using Microsoft.OpenApi;
using System.Text.Json.Nodes;
using System.Collections.Generic;

namespace Selratia.BrandAndDesign.Backend
{
    public class SwaggerPlatformOperationFilter : IOperationFilter
    {
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            // A new list is created when an operation has no parameters yet, so the Add below does
            // not fail.
            operation.Parameters ??= new List<IOpenApiParameter>();
            operation.Parameters.Add(new OpenApiParameter
            {
                Name = "platform",
                In = ParameterLocation.Header,
                Required = true, // set to false if this is optional
                Example = JsonValue.Create("my-platform.example"),
                Description = "Platform Id"
            });
        }
    }
}
