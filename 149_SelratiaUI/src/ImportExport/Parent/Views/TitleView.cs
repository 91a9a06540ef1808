/*
 * Declares the title view; all behavior is inherited from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Parent.Views;

public class TitleView: RamphastosView;
