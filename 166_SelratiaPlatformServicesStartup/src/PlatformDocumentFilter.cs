/*
 * Adds two optional string header parameters, "platform" and "session", to each Swagger operation,
 * except operations whose action is declared on HealthController or PingController. The filter
 * changes only the generated OpenAPI description, and Required = false tells clients they may omit
 * both headers.
 */
using Selratia.PlatformServices.Startup.Controllers;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;
using System;

namespace Selratia.PlatformServices.Startup
{
    public class PlatformDocumentFilter : IOperationFilter
    {
        private static readonly Type[] ExcludedControllers =
        [
            typeof(HealthController),
            typeof(PingController)
        ];

        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            // The declaring type must match exactly, so an action inherited from a base controller
            // is checked against the base type, not against the excluded controller.
            if (Array.Exists(ExcludedControllers, excluded => excluded == context.MethodInfo.DeclaringType))
            {
                return;
            }

            // An operation without parameters may have a null list, so one is created before the
            // two Add calls.
            operation.Parameters ??= [];

            operation.Parameters.Add(new OpenApiParameter()
            {
                Name = "platform",
                In = ParameterLocation.Header,
                Required = false,
                Example = "my-platform.example",
                Description = "Platform ID",
                Schema = new OpenApiSchema() { Type = JsonSchemaType.String }
            });
            operation.Parameters.Add(new OpenApiParameter()
            {
                Name = "session",
                In = ParameterLocation.Header,
                Required = false,
                Example = "123abc",
                Description = "Session ID",
                Schema = new OpenApiSchema() { Type = JsonSchemaType.String }
            });
        }
    }
}
