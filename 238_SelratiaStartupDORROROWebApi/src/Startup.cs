/*
 * Configures the web host's services and request pipeline. ConfigureServices replaces MVC's output
 * formatters with JSON and XML ones, builds a SimpleInjector container through the Selratia
 * binding helpers, adds the framework binding modules followed by one startup module, and points
 * the domain's DiContainer at that container. Configure adds exception handling, CORS, Swagger,
 * routing, the remote-access and login middleware, authentication and controller endpoints in that
 * order. StartupBindings is static so Program can choose the module before the host creates
 * Startup; if it stays null, a new B01WebApiStartupBindings is used.
 */
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.Entities.Session;
using Selratia.DORRORO.Colibri.Root;
using Selratia.Biz;
using Selratia.DORRORO.Selratia.Services.WebApi;
using Selratia.Framework.AspNetCore.ApiAccess;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.AspNetCoreExtensions.BindingExtensions;
using Selratia.ImportExportTools.Infrastructure.IocBindings;
using Selratia.Library.Backend;
using Selratia.Persistence;
using Selratia.Root.Services;
using Selratia.Services;
using Selratia.Services.Legacy;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Specify.Application.Bindings;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.AspNetCore.Mvc.NewtonsoftJson;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using System;
using System.Buffers;
using Selratia.SettingsServer.Client;
using System.Linq;
using Selratia.Framework.SimpleInjector.AspNetCoreExtensions;

namespace Selratia.Startup.DORRORO.WebApi;

public class Startup
{
    /// <summary>
    /// Assigned inside the container setup callback passed to UseSelratiaBindingsWithSimpleInjector
    /// and null until that callback runs; the null check after the bindings enforces this.
    /// </summary>
    private Container simpleInjectorContainer;

    public Startup(Microsoft.Extensions.Configuration.IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public static ColibriDiBindings StartupBindings { get; set; }

    public Microsoft.Extensions.Configuration.IConfiguration Configuration { get; }

    // This method gets called by the runtime. Use this method to add services to the container.
    public void ConfigureServices(IServiceCollection services)
    {
        // Register the Swagger services
        services.AddSwaggerGen(
            c =>
            {
                // The document name "v1.0" must match the path given to SwaggerEndpoint in
                // Configure, so the two change together.
                c.SwaggerDoc("v1.0", new Microsoft.OpenApi.OpenApiInfo {Title = "Main API v1.0", Version = "v1.0"});
            }
        );

        // Register Application Insights only when a connection string is configured.
        bool isAiConfigured = !string.IsNullOrWhiteSpace(Configuration["ApplicationInsights:ConnectionString"]) || !string.IsNullOrWhiteSpace(Configuration["APPLICATIONINSIGHTS_CONNECTION_STRING"]);
        // Either the configuration key or the environment-style variable is enough; when both are
        // blank, telemetry is not registered at all.
        if (isAiConfigured)
            services.AddApplicationInsightsTelemetry();

        // Captured here and handed to the binding settings callback below as the session
        // lifestyle.
        var mySessionLifeStyle = SimpleInjector.Lifestyle.Scoped;

        services.AddSettingsServiceClient();

        services.AddControllers(
            options =>
            {
                // Removing from the highest index down keeps the remaining indices valid as the
                // list shrinks, so the list is empty before the new formatters are added.
                for (var i = options.OutputFormatters.Count - 1; i >= 0; --i)
                {
                    options.OutputFormatters.RemoveAt(i);
                }
                // With false, a request whose Accept header matches no formatter gets a response
                // from the first formatter that can write the result instead of a 406.
                options.ReturnHttpNotAcceptable = false;
                var serializerSettings = Microsoft.AspNetCore.Mvc.NewtonsoftJson.JsonSerializerSettingsProvider.CreateSerializerSettings();
                // DefaultNamingStrategy writes property names exactly as declared, so a property
                // Name is serialized as "Name" and not as "name".
                serializerSettings.ContractResolver = new DefaultContractResolver {NamingStrategy = new DefaultNamingStrategy()};
                // JSON is added first, so it is picked when the request states no preference; the
                // two XML formatters follow.
                options.OutputFormatters.Add(new NewtonsoftJsonOutputFormatter(serializerSettings, ArrayPool<char>.Create(), options, new MvcNewtonsoftJsonOptions()));
                options.OutputFormatters.Add(new XmlSerializerOutputFormatter());
                options.OutputFormatters.Add(new XmlDataContractSerializerOutputFormatter());
            });
          
        var diBinding = services.UseSelratiaBindingsWithSimpleInjector(c =>
            {
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;
                // Only properties marked with DInjectAttribute are injected, and constructor
                // selection uses the attribute-aware behaviour, which wraps the container's
                // previous behaviour.
                c.Options.PropertySelectionBehavior = new PropertySelectionBehavior<DInjectAttribute>();
                c.Options.ConstructorResolutionBehavior = new UseInjectionAttributeConstructorResolutionBehaviour<DInjectAttribute>(c.Options.ConstructorResolutionBehavior);
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification= false;
                simpleInjectorContainer = c;
                // Allows a later registration for the same service to replace an earlier one
                // instead of throwing, which matters because the startup module is added after the
                // framework modules.
                c.Options.AllowOverridingRegistrations= true;
            }, 
            s =>
            {
                // Scoped sessions: objects bound with the session lifestyle live for one
                // SimpleInjector scope.
                s.SessionLifeStyle = mySessionLifeStyle;
            });

        // The startup module is added after all of these framework modules, so its registrations
        // come last.
        diBinding
            .Add<AuthBindings>()
            .Add<AuthEfCoreBindings>()
            .Add(new AuthAspNetCoreBindings(null, null))

            .Add<DomainBindings>()
            .Add<ServiceBindings>()
            .Add<BizBindings>()
            .Add<PersistenceBindings>()
            
            .Add<B01Bindings>()

            .Add<ImportExportBindings>()
            
            .Add<ComputationBindings>()
            .Add<ComputationMatchingBindings>()

            .Add<ServiceLegacyBindings>()
            .Add<LibraryBackendBindings>()

            .Add<SpecifyApplicationBindings>()

            .Add<Ef6PersistenceBindings>();
            
            
            //*** module bindings ***
            if (StartupBindings != null)
                diBinding.Add(StartupBindings);
            else
                diBinding.Add(new B01WebApiStartupBindings());

        // Throws ArgumentNullException if the setup callback never ran and so never stored the
        // container; the logger bindings and the domain creator below both need it.
        System.ArgumentNullException.ThrowIfNull(simpleInjectorContainer, nameof(simpleInjectorContainer));

        //Register all the services
        RootServiceBindingsStatic.DoServiceBindingsLogger(simpleInjectorContainer, Configuration, Lifestyle.Singleton);


        //------------------------------- Enable DI in Domain
        var objectFactory = diBinding.ObjectFactory;

        // Each domain-side creation resolves through a new scope of its own. The scope is not
        // disposed on return: callers keep using the object, so its scoped dependencies live as
        // long as the object does.
        DiContainer.SetScopedCreatorLambda(type =>
        {
            return new Scope(this.simpleInjectorContainer).GetInstance(type);
        });
        //-------------------------------


        services.Configure<Microsoft.AspNetCore.Server.Kestrel.Core.KestrelServerOptions>(options => { options.AllowSynchronousIO = true; });
        // The policy allows any origin, method and header, and it takes effect only through
        // UseCors("CorsPolicy") in Configure.
        services.AddCors(o =>
        {
            o.AddPolicy("CorsPolicy", builder =>
            {
                builder
                    .AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowAnyOrigin();
            });
        });
    }

    // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
    public void Configure(IApplicationBuilder app, IWebHostEnvironment webHostEnvironment, IHostApplicationLifetime lifetime)
    {
        // Runs once the server has started and bound its addresses, so the real port is known even
        // when none was requested.
        lifetime.ApplicationStarted.Register(() =>
        {
            var serverAddressesFeature = app.ServerFeatures.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>();
            if (serverAddressesFeature != null)
            {
                foreach (var address in serverAddressesFeature.Addresses)
                {
                    var port = int.Parse(address.Split(':').Last().TrimEnd('/'));
                    Console.WriteLine("Port:" + port);
                }
            }
        });
        if (webHostEnvironment.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        // Added before the other middleware so that exceptions thrown further down the pipeline
        // reach its handler.
        SetupExceptionHandling(app);

        app.UseCors("CorsPolicy");
        // Enable middleware to serve generated Swagger as a JSON endpoint.
        app.UseSwagger();

        // Enable middleware to serve swagger-ui (HTML, JS, CSS, etc.), specifying the Swagger JSON endpoint.
        app.UseSwaggerUI(c =>
        {
            c.SwaggerEndpoint("v1.0/swagger.json", "Custom Properties API V1");
        });

        // Routing runs first so that the middleware after it can see the selected endpoint;
        // authentication and authorization sit between routing and UseEndpoints.
        app.UseRouting();
        app.UseRemoteAccessBlocker();
        // The login handler runs before UseAuthentication, so it sees each request before the
        // authentication middleware has set the user.
        app.UseB01UserLoggedInHandler();
        app.UseAuthentication();
        app.UseAuthorization();

        app.UseEndpoints(endpoints => { endpoints.MapControllers(); });
    }

    /// <summary>
    /// Every unhandled exception produces status 500 and the same fixed JSON message, so no
    /// exception detail reaches the client; SuppressDiagnosticsCallback returning false leaves the
    /// exception diagnostics on.
    /// </summary>
    private static void SetupExceptionHandling(IApplicationBuilder app) =>
        app.UseExceptionHandler(new ExceptionHandlerOptions
        {
            ExceptionHandler = async context =>
            {
                context.Response.StatusCode = 500;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(JsonConvert.SerializeObject(new { Message = "An error occurred whilst processing your request" }));
            },
            SuppressDiagnosticsCallback = context => false
        });
}
