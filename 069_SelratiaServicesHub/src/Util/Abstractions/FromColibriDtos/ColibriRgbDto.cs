// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  /// <summary>
  /// RGB triple stored as given, with no clamping.
  /// </summary>
  public class ColibriRgbDto
  {
    public ColibriRgbDto(int r, int g, int b)
    {
      R = r;
      G = g;
      B = b;
    }
    public int R { get; }
    public int G { get; }
    public int B { get; }
  }
}
