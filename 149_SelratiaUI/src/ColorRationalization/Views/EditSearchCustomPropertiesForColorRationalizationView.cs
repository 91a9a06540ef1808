/*
 * An empty view that renders the edit-search custom properties view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.ColorRationalization.Views;

public class EditSearchCustomPropertiesForColorRationalizationView : RamphastosView
{
}
