/*
 * Empty view type that the module pairs with the brand-and-design edit view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.BrandAndDesign.Views;

internal class EditBrandAndDesignView: RamphastosView;
