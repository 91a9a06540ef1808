/*
 * Empty view type that the module pairs with the brand item edit view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.BrandAndDesign.Views;

internal class EditBrandAndDesignBrandItemView : RamphastosView;
