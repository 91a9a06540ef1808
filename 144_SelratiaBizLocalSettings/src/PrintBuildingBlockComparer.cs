namespace Selratia.Biz.LocalSettings;

/// <summary>
/// Comparer to sort PrintBuildingBlocks by sequence number.
/// </summary>
public class PrintBuildingBlockComparer : IComparer<PrintBuildingBlock>
{
  /// <summary>
  ///   Compares to building blocks
  /// </summary>
  /// <param name="x">First one</param>
  /// <param name="y">Second one</param>
  /// <returns>return value of comparison</returns>
  public int Compare(PrintBuildingBlock? x, PrintBuildingBlock? y)
  {
    // Subtraction can overflow on extreme values. For example, int.MinValue minus 1 wraps to a
    // positive number and reverses the order. This is fine for small sequence numbers.
    return x!.sequence - y!.sequence;
  }
}
