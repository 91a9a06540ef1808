/*
 * Binds each external API interface to its implementation with the Scoped lifestyle. Those
 * implementations take facades in their constructors, so the facade registrations must be present
 * in the same container.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Library.Backend.Infrastructure.ExternalApi;

namespace Selratia.Library.Backend.Infrastructure.IocBindings;

internal static class ExternalApiBindings
{
    internal static void Register(IContainer container)
    {
        container.Register<IExternalFolderApi, ExternalFolderApi>(LifeStyle.Scoped);
        container.Register<IExternalStandardApi, ExternalStandardApi>(LifeStyle.Scoped);
        container.Register<IExternalColorQualityTemplateApi, ExternalColorQualityTemplateApi>(LifeStyle.Scoped);
        container.Register<IExternalCustomPropertyTypesApi, ExternalCustomPropertyTypesApi>(LifeStyle.Scoped);
        container.Register<IExternalUserGroupsApi, ExternalUserGroupsApi>(LifeStyle.Scoped);
    }
}
