/*
 * Event data holding integer X and Y offsets for a size change.
 */
using System;

namespace Selratia.Dispenser.UI
{
  public class ControlSizeEventArgs : EventArgs
  {
    public int OffsetX { get; set; }

    public int OffsetY { get; set; }
  }
}
