/*
 * Empty view type that the module binds to the CIE Lab definition view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.CieLabDefinition.Views;

public class CieLabDefinitionView : RamphastosView;
