/*
 * Document filter that adds an ExceptionTypes string-enum schema whose values are the Code of each
 * entry from ExceptionDefinitions.GetAll.
 */
using System.Text.Json.Nodes;

using Selvera.Evaluation.Common.Exceptions;

using Microsoft.OpenApi;

using Swashbuckle.AspNetCore.SwaggerGen;

namespace Selvera.Evaluation.API.Swagger;

public class ExceptionTypesDocumentFilter : IDocumentFilter
{
    public void Apply(OpenApiDocument swaggerDoc, DocumentFilterContext context)
    {
        var enumValues = ExceptionDefinitions.GetAll();
        var schema = new OpenApiSchema
        {
            Type = JsonSchemaType.String,
            Description = "Domain exception types",
            Enum = enumValues.Select(e => (JsonNode)JsonValue.Create(e.Code)!).ToList(),
        };

        // A fresh document may lack components or schemas, so both are created first. Add throws
        // if ExceptionTypes is already present.
        swaggerDoc.Components ??= new OpenApiComponents();
        swaggerDoc.Components.Schemas ??= new Dictionary<string, IOpenApiSchema>();

        swaggerDoc.Components.Schemas.Add("ExceptionTypes", schema);
    }
}
