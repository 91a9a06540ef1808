using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Framework.Abstractions;
using Selratia.Permissions;

using Microsoft.AspNetCore.Diagnostics.HealthChecks;

namespace Selvera.Evaluation.API
{
    public class Startup
    {
        private readonly IWebHostEnvironment _env;
        private readonly IConfiguration _config;

        public Startup(IWebHostEnvironment env, IConfiguration configuration)
        {
            _env = env;
            _config = configuration;
        }

        private bool HasAzureMonitorConnectionString()
        {
            if (!string.IsNullOrWhiteSpace(_config["AzureMonitor:ConnectionString"])) return true;
            if (!string.IsNullOrWhiteSpace(_config["APPLICATIONINSIGHTS_CONNECTION_STRING"])) return true;

            return false;
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment environment,
            Asp.Versioning.ApiExplorer.IApiVersionDescriptionProvider apiVersionDescriptionProvider)
        {
            // Developer pages expose stack traces, so they are only used in Development.
            if (environment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                // With no path or delegate given, this needs an exception handler or
                // problem-details service registered, or startup throws.
                app.UseExceptionHandler();
                app.UseHsts();
            }

            app.UseSwagger();
            // One UI entry per API version; each group name must match a document key registered
            // in ConfigureSwaggerOptions.
            app.UseSwaggerUI(c =>
            {
                foreach (var description in apiVersionDescriptionProvider.ApiVersionDescriptions)
                {
                    c.SwaggerEndpoint($"/swagger/{description.GroupName}/swagger.json",
                        $"Evaluation API {description.GroupName}");
                }
            });

            app.UseSelratiaAuthAspNetCoreInRightOrder();

            app.UseHttpsRedirection();

            app.UseRouting();
            // CORS sits after routing and before authentication so that preflight requests are
            // answered before credentials are demanded.
            app.UseCors("CorsPolicy");
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                // Runs every registered check (the predicate is always true) and writes a detailed
                // JSON report.
                endpoints.MapHealthChecks("/health", new HealthCheckOptions
                {
                    Predicate = _ => true,
                    ResponseWriter = HealthChecks.UI.Client.UIResponseWriter.WriteHealthCheckUIResponse,
                });
                // Writes only the overall status as plain text.
                endpoints.MapHealthChecks("/ping");
            });
        }
    }
}
