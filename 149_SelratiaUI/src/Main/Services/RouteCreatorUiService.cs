/*
 * Builds the navigation route for a color quality by its Oid: templates get the wizard view
 * model's route and all others the main editor view model's route.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Main.Services
{
    public class RouteCreatorUiService : IRouteCreatorUiService
    {
        public string ColorQualityRoute(ColorQuality colorQuality)
        {
            return colorQuality.IsTemplate ? ColorQualityWizardMainViewModel.BuildRoute(colorQuality.Oid) : ColorQualityMainViewModel.BuildRoute(colorQuality.Oid);
        }
    }
}
