using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Ifsx;

/// <summary>
/// Represents the view for the IFSX color set importer.
/// </summary>
public class IfsxColorantSetImporterView : RamphastosView
{
}
