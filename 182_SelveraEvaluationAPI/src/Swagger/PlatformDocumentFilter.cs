/*
 * Operation filter that documents an optional "platform" request header on every operation, using
 * the configuration's "platform" value as the example.
 */
using Microsoft.OpenApi;

using Swashbuckle.AspNetCore.SwaggerGen;

using System.Text.Json.Nodes;

namespace Selvera.Evaluation.API.Swagger;

/// <inheritdoc />
public class PlatformDocumentFilter : IOperationFilter
{
    private readonly IConfiguration _configuration;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="configuration">The configuration holding the example platform id.</param>
    public PlatformDocumentFilter(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <inheritdoc />
    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        // Operations without parameters have a null list, so one is created before adding.
        operation.Parameters ??= new List<IOpenApiParameter> { };
        
        // This only describes the header in the document; nothing here reads or checks it on
        // requests.
        operation.Parameters.Add(new OpenApiParameter
        {
            Name = "platform",
            In = ParameterLocation.Header,
            Required = false,
            Schema = new OpenApiSchema
            {
                Type = JsonSchemaType.String,
            },
            Example = JsonValue.Create(_configuration["platform"]),
            Description = "Platform Id",
        });
    }
}
