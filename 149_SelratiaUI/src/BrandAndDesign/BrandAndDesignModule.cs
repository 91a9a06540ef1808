/*
 * Registers the brand-and-design screens by pairing each of its three view models with one view
 * type, so the data template manager knows which view to show for each.
 */
using Selratia.Ui.BrandAndDesign.ViewModels;
using Selratia.Ui.BrandAndDesign.Views;
using Selratia.Ui.Interfaces;
using ObriLin.Core;

namespace Selratia.Ui.BrandAndDesign;

public class BrandAndDesignModule : RamphastosModule, IBrandAndDesignModule
{
    protected override void Configure()
    {
        DataTemplateManager.RegisterDataTemplate<BrandAndDesignViewModel, BrandAndDesignView>();
        DataTemplateManager.RegisterDataTemplate<EditBrandAndDesignViewModel, EditBrandAndDesignView>();
        DataTemplateManager.RegisterDataTemplate<EditBrandAndDesignBrandItemViewModel, EditBrandAndDesignBrandItemView>();
    }
}
