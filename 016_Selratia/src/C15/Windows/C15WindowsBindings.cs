/*
 * Registers the C15 Windows implementations of the chart service, the two classic-data converters
 * and the recipe-edit service with the dependency-injection container.
 */
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace C15.Windows
{
    public class C15WindowsBindings : ColibriDiBindings
    {
        public override void Register(IContainer container)
        {
            // Singletons share one instance per container; the two converters below are transient,
            // so each resolve gets a new one.
            container.Register<Selratia.Print.IChartService, UI.Charts.ChartService>(LifeStyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.C15.IClassicBrandToBrandAndDesignConverter, Biz.BrandMigration.ClassicBrandToBrandAndDesignConverter>(LifeStyle.Transient);
            container.Register<Selratia.Domain.Interfaces.C15.IClassicQcJobToColorQualityConverter, Biz.QcJobMigration.ClassicQcJobToColorQualityConverter>(LifeStyle.Transient);
            container.Register<IEditColorQualityAsRecipeService, Biz.Recipe.EditColorQualityAsRecipeService>(LifeStyle.Singleton);
        }
    }
}
