/*
 * Operation filter that makes every property of each repository schema required. It skips schemas
 * whose property map or required set is null.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Selvera.Evaluation.API.Swagger;

/// <inheritdoc />
[ExcludeFromCodeCoverage]
public class NullableAsRequiredInOutputOperationFilter : IOperationFilter
{
    /// <inheritdoc />
    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        foreach (var (_, model) in context.SchemaRepository.Schemas)
        {
            if (model.Properties != null && model.Required != null)
            {
                // Keys already required are filtered out. Because the repository is shared, later
                // operations mostly find nothing left to add.
                var propsToMakeRequired = model.Properties.Where(x => !model.Required.Contains(x.Key)).Select(x => x.Key);
                foreach (var prop in propsToMakeRequired)
                {
                    model.Required.Add(prop);
                }
            }
        }
    }
}
