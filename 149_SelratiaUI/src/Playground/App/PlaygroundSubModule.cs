/*
 * Loads the playground stylesheet and maps PlaygroundBaseViewModel to PlaygroundBaseView, so that
 * view model renders through that view.
 */
using Selratia.Ui.Playground.ViewModels;
using Selratia.Ui.Playground.Views;
using ObriLin.Core;

namespace Selratia.Ui.Playground.App
{
    public class PlaygroundSubModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Colibri.Ui", "Playground/style/playgroundStyle.css");
            DataTemplateManager.RegisterDataTemplate<PlaygroundBaseViewModel, PlaygroundBaseView>();
        }
    }
}
