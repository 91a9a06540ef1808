/*
 * Supplies the Swashbuckle settings that Startup passes to AddSwaggerGen and UseSwaggerUI. The
 * generator registers a "v1.0" document with a Bearer header scheme, full type names as schema
 * ids, the platform-header operation filter, and every XML doc file found beside the executing
 * assembly.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Selratia.BrandAndDesign.Backend
{
    public static class SwaggerConfiguration
    {
        public static void UiOptions(SwaggerUIOptions c)
        {
            // The relative path "v1.0/swagger.json" must match the document name "v1.0" registered
            // in GenOptions.
            c.SwaggerEndpoint("v1.0/swagger.json", "My API V1");
        }

        public static void GenOptions(SwaggerGenOptions c)
        {
            c.SwaggerDoc("v1.0", new OpenApiInfo
            {
                Title = "Main API v1.0",
                Version = "v1.0"
            });

            c.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
            {
                In = ParameterLocation.Header,
                Description = "Please insert JWT with Bearer into field",
                Name = "Authorization",
                Type = SecuritySchemeType.ApiKey
            });
            c.AddSecurityRequirement(document => new OpenApiSecurityRequirement()
            {
                [new OpenApiSecuritySchemeReference("Bearer", document)] = []
            });

            // Full type names keep schema ids distinct when types in different namespaces share a
            // short name.
            c.CustomSchemaIds(type => type.FullName);

            c.OperationFilter<SwaggerPlatformOperationFilter>();

            Array.ForEach(GetXmlDocNames(), xml =>
            {
                c.IncludeXmlComments(xml);
            });
        }

        private static string[] GetXmlDocNames()
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            // The current assembly and its referenced assemblies become candidate "{Name}.xml"
            // paths in the executing assembly's folder; Union removes duplicate names, and only
            // files that exist are returned.
            var xmlDocs = currentAssembly.GetReferencedAssemblies()
                .Union([currentAssembly.GetName()])
                .Select(assembly => Path.Combine(Path.GetDirectoryName(currentAssembly.Location) ?? "", $"{assembly.Name}.xml"))
                .Where(File.Exists).ToArray();
            return xmlDocs;
        }
    }
}
