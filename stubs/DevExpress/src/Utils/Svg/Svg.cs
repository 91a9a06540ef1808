// Stand-in written for this project for DevExpress (DevExpress.Utils.Svg): an SVG image kept as
// its document; nothing here renders it.
using System.IO;

namespace DevExpress.Utils.Svg;

/// <summary>The bytes of an SVG document.</summary>
public class SvgImage
{
    private SvgImage(byte[] data)
    {
        Data = data;
    }

    public byte[] Data { get; }

    public static SvgImage FromStream(Stream stream)
    {
        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        return new SvgImage(ms.ToArray());
    }
}
