/*
 * Registers the library backend's REST controllers with the framework's dependency container, so
 * they can be built with their injected facades and repositories. Register is internal and static,
 * so it is called from inside this assembly, before any controller is resolved.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

namespace Selratia.Library.Backend.Controllers.Infrastructure.IocBindings;

internal static class RestControllerBindings
{
    /// <summary>
    /// Each of the sixteen calls maps a controller type to itself. The container therefore resolves
    /// each controller by its concrete class rather than by an interface, and every registration
    /// uses LifeStyle.Scoped.
    /// </summary>
    internal static void Register(IContainer container)
    {
        container.Register<BrandController, BrandController>(LifeStyle.Scoped);
        container.Register<CanController, CanController>(LifeStyle.Scoped);
        container.Register<ClassicReportTemplateController, ClassicReportTemplateController>(LifeStyle.Scoped);
        container.Register<ColorantSetController, ColorantSetController>(LifeStyle.Scoped);
        container.Register<ColormatchTemplateController, ColormatchTemplateController>(LifeStyle.Scoped);
        container.Register<ColorQualityJobController, ColorQualityJobController>(LifeStyle.Scoped);
        container.Register<ColorQualityTemplateController, ColorQualityTemplateController>(LifeStyle.Scoped);
        container.Register<ColorQualityReportTemplateController, ColorQualityReportTemplateController>(LifeStyle.Scoped);
        container.Register<Cfx3ObjectController, Cfx3ObjectController>(LifeStyle.Scoped);
        container.Register<PingController, PingController>(LifeStyle.Scoped);
        container.Register<ProducedRecipeController, ProducedRecipeController>(LifeStyle.Scoped);
        // RecipeController, StandardController, SubstrateController and UserGroupController take
        // constructor arguments (facades or a repository), and the container has to be able to
        // supply these when it resolves them.
        container.Register<RecipeController, RecipeController>(LifeStyle.Scoped);
        container.Register<StandardController, StandardController>(LifeStyle.Scoped);
        container.Register<StandardTemplateController, StandardTemplateController>(LifeStyle.Scoped);
        container.Register<SubstrateController, SubstrateController>(LifeStyle.Scoped);
        container.Register<UserGroupController, UserGroupController>(LifeStyle.Scoped);
    }
}
