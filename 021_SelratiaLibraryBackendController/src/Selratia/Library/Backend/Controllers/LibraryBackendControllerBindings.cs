/*
 * Wires this assembly's controllers into a service collection through the Selratia bindings
 * framework.
 */
using System.Net.Http;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Library.Backend.Controllers.Infrastructure.IocBindings;
using Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Library.Backend.Controllers
{
    /// <summary>
    /// Ties this assembly's controller registrations into the Selratia container; the registrations
    /// are delegated to RestControllerBindings.
    /// </summary>
    public class LibraryBackendControllerBindings : ColibriDiBindings
    {
        #region Public methods

        public override void Register(IContainer container)
        {
            RestControllerBindings.Register(container);
        }

        #endregion
    }

    /// <summary>
    /// This is the entry point for host setup: call AddLibraryBackendControllers on the
    /// IServiceCollection before the service provider is built.
    /// </summary>
    public static class LibraryBackendControllerServiceCollectionExtensions
    {
        #region Public methods

        public static IServiceCollection AddLibraryBackendControllers(this IServiceCollection services)
        {
            // Registers LibraryBackendControllerBindings through the Selratia binding set opened
            // with LifeStyle.Scoped. The same collection is returned so that calls can be chained
            // at startup.
            services.UseSelratiaBindings(LifeStyle.Scoped, true).Add<LibraryBackendControllerBindings>();

            return services;
        }

        #endregion
    }
}
