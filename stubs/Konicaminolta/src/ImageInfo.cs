using System.Collections.Generic;

namespace Konicaminolta;

/// <summary>Stand-in for the SDK's finder (viewfinder camera) image: size and 32-bit pixel bytes.</summary>
public class ImageInfo
{
    public int width;
    public int height;
    public List<byte> data = new List<byte>();
}
