// Stand-in written for this project for DevExpress (DevExpress.Utils.Controls): image helpers.
using System.Drawing;

namespace DevExpress.Utils.Controls;

/// <summary>Helpers for images.</summary>
public static class ImageHelper
{
    /// <summary>A copy of the image whose lower-left pixel's colour becomes transparent.</summary>
    public static Image MakeTransparent(Image image)
    {
        var bmp = new Bitmap(image);
        bmp.MakeTransparent(bmp.GetPixel(0, bmp.Height - 1));
        return bmp;
    }
}
