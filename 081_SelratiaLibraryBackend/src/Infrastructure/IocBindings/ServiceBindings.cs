/*
 * Registers the CIELab service with the Transient lifestyle, unlike the scoped bindings elsewhere.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.UseCases;

namespace Selratia.Library.Backend.Infrastructure.IocBindings;

internal static class ServiceBindings
{
    internal static void Register(IContainer container)
    {
        container.Register<ICieLabService, CieLabService>(LifeStyle.Transient);
    }
}
