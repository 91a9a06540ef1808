using System;
using System.Reflection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using ObriLin.Web.Authorization;
using ObriLin.Web.Configuration;
using ObriLin.Web.Helpers;

namespace ObriLin.Web.Extensions
{
    public static class ServiceCollectionExtensions
    {
        private static IServiceCollection serviceCollection;
        private static IServiceProvider serviceProvider;

        /// <summary>
        /// Before UseObriLin sets the application's provider, a separate provider is built from
        /// the stored collection; its singletons are not the application's.
        /// </summary>
        internal static IServiceProvider ServiceProvider
        {
            get
            {
                if (serviceProvider == null)
                {
                    // Throws if AddObriLin has not stored a collection yet.
                    serviceProvider = serviceCollection.BuildServiceProvider();
                }

                return serviceProvider;
            }
            set => serviceProvider = value;
        }

        /// <summary>
        /// Adds all belvano hub services and controllers to the mvc api.<br />
        /// Must be called after AddMvcCore but before UseMvc!
        /// </summary>
        /// <param name="services"></param>
        public static IServiceCollection AddObriLin(this IServiceCollection services)
        {

            AddObriLin(services, _ => { });

            return services;
        }
        
        /// <summary>
        /// Adds all belvano hub services and controllers to the mvc api.<br />
        /// Must be called after AddMvcCore but before UseMvc!
        /// </summary>
        /// <param name="services"></param>
        /// <param name="options">Action to set the options when build.</param>
        public static IServiceCollection AddObriLin(this IServiceCollection services, Action<BelvanoWebOptions> options)
        {
            // The options object is created only to run the callback and is not kept here.
            options.Invoke(new());

            services
                .AddMvcCore()
                .AddApplicationPart(Assembly.GetExecutingAssembly())
                .AddControllersAsServices();

            // Newtonsoft.Json is used both for controllers and for the SignalR protocol, so both
            // sides serialize alike.
#if NETCOREAPP
            services
                .AddControllers()
                .AddNewtonsoftJson();

            services
                .AddSignalR()
                .AddNewtonsoftJsonProtocol();
#else
            services
                .AddMvcCore()
                .AddJsonFormatters();

            services
                .AddSignalR()
                .AddJsonProtocol();
#endif

            services.AddSingleton<IAuthorizationHandler, BelvanoAuthorizationHandler>();
            services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            
            services.AddSingleton<IClaimsIdentityProvider, BelvanoClaimsIdentityProvider>();
            services.AddSingleton<IBelvanoViewClientRemote, RamphastosWebViewClient>();
            services.AddSingleton<ISessionClaimHelper, SessionClaimHelper>();
            // Registered a second time under its own type, giving a separate instance from the one
            // resolved through ISessionClaimHelper.
            services.AddSingleton<SessionClaimHelper>();
            services.AddSingleton<LocationHelper>();
            
            

            services.AddSingleton<RamphastosEventRegistrationHandler>();

            services.AddAuthorization(authorizationOptions =>
            {
                // Endpoints referring to this policy name need the Ramphastos requirement.
                authorizationOptions.AddPolicy("ObriLinHubAuthorizationPolicy", policy =>
                {
                    policy.Requirements.Add(new BelvanoAuthorizationRequirement());
                });
            });

            // Stored so ServiceProvider can build a fallback provider later.
            serviceCollection = services;
            return services;
        }
    }
}
