/*
 * Shared Swagger generation settings, applied by ConfigureSwaggerOptions after it declares the
 * per-version documents. It registers the exception, nullable and platform filters, schema
 * options, a globally required Bearer scheme, and the XML comment files found beside the app.
 */
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;

using System.Reflection;

namespace Selvera.Evaluation.API.Swagger;

/// <summary>
/// Swagger configuration for Evaluation API
/// </summary>
public static class SwaggerConfiguration
{
    /// <summary>
    /// Applies the Swagger generation options used in the application
    /// </summary>
    public static void GenOptions(SwaggerGenOptions options)
    {
        options.DocumentFilter<ExceptionTypesDocumentFilter>();
        // Non-nullable reference properties are shown as non-null, and referenced or inherited
        // schemas use allOf.
        options.SupportNonNullableReferenceTypes();
        options.UseAllOfToExtendReferenceSchemas();
        options.UseAllOfForInheritance();
        options.OperationFilter<NullableAsRequiredInOutputOperationFilter>();
        options.OperationFilter<PlatformDocumentFilter>();

        // Swagger Authentication configuration
        options.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
        {
            In = ParameterLocation.Header,
            Description = "Please insert JWT with Bearer into field",
            Name = "Authorization",
            Type = SecuritySchemeType.ApiKey
        });

        // Because the scheme is an API key in the Authorization header, typed text is sent as-is,
        // so users include the Bearer prefix themselves. The empty scope list applies it
        // everywhere.
        options.AddSecurityRequirement(document => new OpenApiSecurityRequirement
        {
            { new OpenApiSecuritySchemeReference("Bearer", document), new List<string>() }
        });

        Array.ForEach(GetXmlDocNames(), xml => options.IncludeXmlComments(xml));
    }

    /// <summary>
    /// Looks for a file named after this assembly or any directly referenced one, with an .xml
    /// extension, in the base directory. Missing files are skipped.
    /// </summary>
    private static string[] GetXmlDocNames()
    {
        var executingAssembly = Assembly.GetExecutingAssembly();

        return executingAssembly.GetReferencedAssemblies()
            .Union(new AssemblyName[] { executingAssembly.GetName() })
            .Select(assembly => Path.Combine(AppContext.BaseDirectory ?? "", $"{assembly.Name}.xml"))
            .Where(File.Exists)
            .ToArray();
    }
}
