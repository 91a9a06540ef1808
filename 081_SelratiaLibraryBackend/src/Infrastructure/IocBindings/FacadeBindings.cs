/*
 * Registers each facade under its own concrete type and not behind an interface. That is why the
 * external API classes can ask for FolderFacade, StandardSearchFacade and the others directly in
 * their constructors. All of them use the Scoped lifestyle, so a new facade must be added here
 * before any class that depends on it can be resolved.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Adapters.Facades;

namespace Selratia.Library.Backend.Infrastructure.IocBindings;

internal static class FacadeBindings
{
    internal static void Register(IContainer container)
    {
        container.Register<SubstrateSearchFacade, SubstrateSearchFacade>(LifeStyle.Scoped);
        container.Register<StandardSearchFacade, StandardSearchFacade>(LifeStyle.Scoped);
        container.Register<RecipeSearchFacade, RecipeSearchFacade>(LifeStyle.Scoped);
        container.Register<BrandSearchFacade, BrandSearchFacade>(LifeStyle.Scoped);
        container.Register<ColorQualityJobSearchFacade, ColorQualityJobSearchFacade>(LifeStyle.Scoped);
        container.Register<ColorQualityTemplateSearchFacade, ColorQualityTemplateSearchFacade>(LifeStyle.Scoped);
        container.Register<ColorantSetSearchFacade, ColorantSetSearchFacade>(LifeStyle.Scoped);
        container.Register<PropertyFacade, PropertyFacade>(LifeStyle.Scoped);
        container.Register<Cxf3ObjectFacade, Cxf3ObjectFacade>(LifeStyle.Scoped);
        container.Register<FolderFacade, FolderFacade>(LifeStyle.Scoped);
        container.Register<PropertyTypeUserGroupSearchFacade, PropertyTypeUserGroupSearchFacade>(LifeStyle.Scoped);
        container.Register<ProductTemplateFacade, ProductTemplateFacade>(LifeStyle.Scoped);
        container.Register<IlluminantObserverFacade, IlluminantObserverFacade>(LifeStyle.Scoped);
    }
}
