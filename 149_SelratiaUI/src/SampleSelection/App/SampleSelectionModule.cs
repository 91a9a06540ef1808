/*
 * Configures the sample selection dialog: it loads its stylesheet, imports the multiple-selection
 * module whose view model the dialog embeds, and pairs SampleSelectionViewModel with
 * SampleSelectionView.
 */
using Selratia.Ui.MultipleSelection.App;
using Selratia.Ui.SampleSelection.ViewModels;
using Selratia.Ui.SampleSelection.Views;

using ObriLin.Core;

namespace Selratia.Ui.SampleSelection.App;

public class SampleSelectionModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "SampleSelection/Style/sampleSelection.css");
        
        Import(new MultipleSelectionModule());
        
        #region ViewModels

        DataTemplateManager.RegisterDataTemplate<SampleSelectionViewModel, SampleSelectionView>();

        #endregion
    }
}
