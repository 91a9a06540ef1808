/*
 * Declares the import/export page view; all behavior comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Parent.Views;

public class ImportExportView: RamphastosView;
