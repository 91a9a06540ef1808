/*
 * Declares an empty view type that adds nothing to its base class.
 */
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Smnx;

public class SmnxImporterView : RamphastosView
{
    public SmnxImporterView()
    {
    }
}
