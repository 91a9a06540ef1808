/*
 * Contract for modules that expose a read-only icon as a RamphastosResource.
 */
using ObriLin.Core.Files;

namespace Selratia.Ui.Interfaces;

public interface IIconModule
{
    RamphastosResource IconResource { get; }
}
