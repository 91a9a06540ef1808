using Asp.Versioning.ApiExplorer;

using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.Options;

using Swashbuckle.AspNetCore.SwaggerGen;

namespace Selvera.Evaluation.API.Swagger;

/// <inheritdoc />
public class ConfigureSwaggerOptions : IConfigureOptions<SwaggerGenOptions>
{
    private readonly IApiVersionDescriptionProvider _provider;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigureSwaggerOptions"/> class.
    /// </summary>
    /// <param name="provider">The <see cref="IApiVersionDescriptionProvider">provider</see> used to generate Swagger documents.</param>
    public ConfigureSwaggerOptions(IApiVersionDescriptionProvider provider)
    {
        _provider = provider;
    }

    /// <inheritdoc />
    public void Configure(SwaggerGenOptions options)
    {
        // Add a swagger document for each discovered API version
        foreach (var description in _provider.ApiVersionDescriptions)
        {
            // The group name is the document key used in the Swagger UI endpoint paths. Only
            // deprecated versions get a description; for the others it stays null.
            options.SwaggerDoc(description.GroupName, new()
            {
                Title = "Evaluation API",
                Version = description.ApiVersion.ToString(),
                Description = description.IsDeprecated ? "This API version has been deprecated." : default
            });
        }

        // Include each API in the document of its own version
        options.DocInclusionPredicate((docName, apiDescription) => apiDescription.GroupName == docName);

        // The shared filters, security settings and XML comments are applied once, after every
        // per-version document exists.
        SwaggerConfiguration.GenOptions(options);
    }
}
