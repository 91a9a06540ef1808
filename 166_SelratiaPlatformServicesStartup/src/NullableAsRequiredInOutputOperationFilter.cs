/*
 * Marks every property of every schema in the Swagger schema repository as required, by adding
 * each property name missing from the schema's Required set. Schemas whose Properties or Required
 * is null are left unchanged. Apply runs once per operation, so later runs usually find nothing
 * left to add.
 */
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;
using System.Linq;

namespace Selratia.PlatformServices.Startup
{
    public class NullableAsRequiredInOutputOperationFilter : IOperationFilter
    {
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            foreach (var schema in context.SchemaRepository.Schemas)
            {
                var model = schema.Value;
                if (model.Properties != null && model.Required != null)
                {
                    var missingNullableProps =
                        from x in model.Properties
                        where !model.Required.Contains(x.Key)
                        select x.Key;

                    foreach (var prop in missingNullableProps)
                    {
                        model.Required.Add(prop);
                    }
                }
            }
        }
    }
}
