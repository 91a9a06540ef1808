/*
 * When configured, loads the multiple-selection stylesheet and then has the data template manager
 * pair MultipleSelectionViewModel with MultipleSelectionView.
 */
using Selratia.Ui.MultipleSelection.ViewModels;
using Selratia.Ui.MultipleSelection.Views;
using ObriLin.Core;

namespace Selratia.Ui.MultipleSelection.App
{
    public class MultipleSelectionModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Colibri.Ui", "MultipleSelection/Style/multipleSelection.css");

            DataTemplateManager.RegisterDataTemplate<MultipleSelectionViewModel, MultipleSelectionView>();
        }
    }
}
