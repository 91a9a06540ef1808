/*
 * Binds the repository interfaces that the facades depend on to their Persister implementations,
 * all with the Scoped lifestyle. A facade whose constructor asks for a repository interface
 * missing from this list, or a repository needing an unregistered context provider, cannot be
 * resolved.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Repositories;

namespace Selratia.Library.Backend.Infrastructure.IocBindings;

internal static class RepositoryBindings
{
    internal static void Register(IContainer container)
    {
        container.Register<ISubstrateSearchRepository, SubstrateSearchRepository>(LifeStyle.Scoped);
        container.Register<IStandardSearchRepository, StandardSearchRepository>(LifeStyle.Scoped);
        container.Register<IColorantSetSearchRepository, ColorantSetSearchRepository>(LifeStyle.Scoped);
        container.Register<IStatusRepository, StatusRepository>(LifeStyle.Scoped);
        container.Register<IFolderRepository, FolderRepository>(LifeStyle.Scoped);
        container.Register<IPropertyRepository, PropertyRepository>(LifeStyle.Scoped);
        container.Register<IProductTemplateRepository, ProductTemplateRepository>(LifeStyle.Scoped);
        container.Register<IRecipeSearchRepository, RecipeSearchRepository>(LifeStyle.Scoped);
        container.Register<IColorQualitySearchRepository, ColorQualitySearchRepository>(LifeStyle.Scoped);
        container.Register<IPropertyTypeUserGroupSearchRepository, PropertyTypeUserGroupSearchRepository>(LifeStyle.Scoped);
    }
}
