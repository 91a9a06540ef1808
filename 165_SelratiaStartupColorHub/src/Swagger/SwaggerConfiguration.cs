/*
 * Sets up Swagger generation and the Swagger UI for seven separately named API documents, each
 * with a Bearer JWT requirement and XML comments from this assembly and the assemblies it
 * references. GenOptions declares the documents and UiOptions lists them, so a document name added
 * to one must also be added to the other.
 */
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;

namespace Selratia.Startup.ColorHub.Swagger;

public static class SwaggerConfiguration
{
    public static void UiOptions(SwaggerUIOptions c)
    {
        c.RoutePrefix = "swagger";
        
        // Each path is relative to the UI page under the swagger prefix, and its first segment
        // must match a document name declared in GenOptions.
        c.SwaggerEndpoint("privatePush/swagger.json", "Private Push API");
        c.SwaggerEndpoint("bff/swagger.json", "Private BFF");
        c.SwaggerEndpoint("privateServices/swagger.json", "Private Services API");
        c.SwaggerEndpoint("publicRetrieve/swagger.json", "Public Retrieve API");
        c.SwaggerEndpoint("publicPush/swagger.json", "Public Push API");
        c.SwaggerEndpoint("publicServices/swagger.json", "Public Services");
        c.SwaggerEndpoint("connectorApi/swagger.json", "Connector Endpoints called by ColorHub");
    }

    public static void GenOptions(SwaggerGenOptions c)
    {
        c.SwaggerDoc("privatePush", new OpenApiInfo { Title = "Private Push API", Version = "v1" });
        c.SwaggerDoc("bff", new OpenApiInfo { Title = "Private BFF", Version = "v1" });
        c.SwaggerDoc("privateServices", new OpenApiInfo { Title = "Private Services API", Version = "v1" });
        c.SwaggerDoc("publicPush", new OpenApiInfo { Title = "Public Push API", Version = "v1" });
        c.SwaggerDoc("publicRetrieve", new OpenApiInfo { Title = "Public Retrieve API", Version = "v1" });
        c.SwaggerDoc("publicServices", new OpenApiInfo { Title = "Public Services API", Version = "v1" });
        c.SwaggerDoc("connectorApi", new OpenApiInfo { Title = "Connector Endpoints called by ColorHub", Version = "v1" });

        c.OperationFilter<PlatformDocumentFilter>();

        c.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
        {
            In = ParameterLocation.Header,
            Description = "Please insert JWT with Bearer into field",
            Name = "Authorization",
            Type = SecuritySchemeType.ApiKey
        });
        // Attaches the Bearer scheme to every operation with an empty scope list. The reference is
        // built against the document being generated.
        c.AddSecurityRequirement(doc =>
        {
            var requirement = new OpenApiSecurityRequirement();

            requirement.Add(
                new OpenApiSecuritySchemeReference("Bearer", doc), 
                new List<string>());
                                        
            return requirement;
        });
        
        // Full type names keep schema ids distinct when classes in different namespaces share a
        // simple name.
        c.CustomSchemaIds(type => type.FullName);
        // XML files found here are added without controller comments. The current assembly's file
        // is then added again below with controller comments on.
        GetXmlDocNames().ToList().ForEach(xml => c.IncludeXmlComments(xml, false));
        
        var xmlFile = Assembly.GetExecutingAssembly().GetName().Name + ".xml";
        var xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFile);
        c.IncludeXmlComments(xmlPath, true);
    }
    
    //Finds xml from current assembly's referenced assemblies
    //Finding what references we have for this class lib and checking that the xml file exists.
    private static string[] GetXmlDocNames()
    { 
        // For example, a referenced assembly named Models maps to Models.xml in the directory of
        // this assembly. Only files that exist are kept, so assemblies without XML docs are
        // skipped.
        var currentAssembly = Assembly.GetExecutingAssembly();
        
        var xmlDoc = currentAssembly
            .GetReferencedAssemblies()
            .Union(new[] { currentAssembly.GetName() })
            .Select(assembly => Path.Combine(Path.GetDirectoryName(currentAssembly.Location) ?? "", $"{assembly.Name}.xml"))
            .Where(File.Exists)
            .ToArray();

        return xmlDoc;
    }
}
