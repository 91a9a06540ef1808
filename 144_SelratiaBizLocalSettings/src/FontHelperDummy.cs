namespace Selratia.Biz.LocalSettings;

/// <summary>
///   Dummy Font Helper Implementation (not yet supported)
/// </summary>
public class FontHelperDummy : IFontHelper
{
  /// <summary>
  ///   Serializes the specified font into a string for saving.
  /// </summary>
  /// <param name="font">The Selratia Font</param>
  /// <returns>String representation of the font.</returns>
  /// <exception cref="System.Exception">Not supported in this version.</exception>
  public string Serialize(IColibriFont font)
  {
    // A plain Exception is thrown rather than NotSupportedException, so callers that catch only
    // specific exception types will not intercept it.
    throw new Exception("Not supported in this version.");
  }

  /// <summary>
  ///   Deserializes the specified string into a Selratia Font.
  /// </summary>
  /// <param name="fontString">The font string.</param>
  /// <returns>Font object</returns>
  /// <exception cref="System.Exception">Not supported in this version.</exception>
  public IColibriFont Deserialize(string fontString)
  {
    // Any call throws, so a stored font string can never be turned back into a font object here.
    throw new Exception("Not supported in this version.");
  }

  /// <summary>
  ///   Creates the standard/default ASC/SERV font.
  /// </summary>
  /// <returns>The ASC/SERV font.</returns>
  /// <exception cref="System.Exception">Not supported in this version.</exception>
  public IColibriFont CreateDefaultFont()
  {
    // Every new PrintSettings reaches this through its field initializer, so constructing one with
    // this helper registered throws.
    throw new Exception("Not supported in this version.");
  }
}
