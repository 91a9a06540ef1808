using Selratia.Localization.Abstractions;

namespace Selratia.Biz.LocalSettings;

/// <summary>
///   Building block class.
/// </summary>
public class PrintBuildingBlock
{
  /// <summary>
  ///   Sequence number.
  /// </summary>
  public readonly int sequence;

  /// <summary>
  ///   Name to show.
  /// </summary>
  public readonly string name = "";

  /// <summary>
  ///   Flag indicating wheter the building block should be printed or not.
  /// </summary>
  public bool on;

  /// <summary>
  ///   CTor.
  /// </summary>
  /// <param name="sequence">Sequence number</param>
  /// <param name="name">Name to display</param>
  /// <param name="on">Flag indicating wheter the block should be printed</param>
  public PrintBuildingBlock(int sequence, string name, bool on)
  {
    this.sequence = sequence;
    this.name = name;
    this.on = on;
  }

  /// <inheritdoc />
  public override string ToString()
  {
    // The display text is a lookup with name as the key, so name must be a literal key and not
    // text that is already translated.
    return Literals.Instance.GetLiteral(name);
  }
}
