using System;

namespace Selratia.Mosaic.CIELab3D
{
  /// <summary>
  /// Carries an integer action code; the meaning of each value is up to the event sender.
  /// </summary>
  public class ContextChangeArg : EventArgs
  {
    /// <summary>
    /// The initializer is always replaced by the constructor argument.
    /// </summary>
    public readonly int Action=0;

    public ContextChangeArg(int num) { Action = num; }
  }
}
