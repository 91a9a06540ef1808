/*
 * Configures the target selection widget. It imports the averaging module so that module's
 * configuration is included, loads the widget stylesheet, and maps both the plain and the
 * averaging selection view models to the same view.
 */
using Selratia.Ui.Widgets.SingleAndMultiTargetSelection.Views;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.App;
using ObriLin.Core;
using Selratia.Ui.Widgets.SingleAndMultiTargetSelection.ViewModels;

namespace Selratia.Ui.Widgets.SingleAndMultiTargetSelection.App
{
        internal class SingleAndMultiTargetSelectionModule : RamphastosModule
        {
                protected override void Configure()
                {
                        Import(new TargetOrSubstrateAveragingModule());

                        //CSS-Datei laden
                        LoadCssFile("Colibri.Ui", "Widgets/SingleAndMultiTargetSelection/style/singleAndMultiTargetSelectionStyle.css");

                        //View-Models und entsprechende Vies zuweisen
                        DataTemplateManager.RegisterDataTemplate<SingleAndMultiTargetSelectionViewModel, SingleAndMultiTargetSelectionView>();
                        // The averaging view model derives from the plain one, so both are
                        // displayed with the single SingleAndMultiTargetSelectionView.
                        DataTemplateManager.RegisterDataTemplate<SingleAndMultiTargetSelectionWithAveragingViewModel, SingleAndMultiTargetSelectionView>();
                }
        }
}
