/*
 * Declares the Qtx importer view; all behavior comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Qtx;

public class QtxImporterView: RamphastosView;
