/*
 * Empty view class deriving from RamphastosView, with no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.InstrumentDataTransfer.Views
{
  public class DataTransferLibraryView : RamphastosView
  {
  }
}
