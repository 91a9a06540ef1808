/*
 * Draws an image scaled into a size-by-size bitmap, optionally centred with its aspect ratio kept,
 * and returns that bitmap as an Icon.
 */
using System.Drawing;
using System.Runtime.InteropServices;
namespace C5.Windows.Extensions;
public static class ImageExtensions
{
    public static Icon ToIcon( this Image img, int size, bool keepAspectRatio ) {
        var square = new Bitmap( size, size );
        var graphics = Graphics.FromImage( square );
        int x, width, height, y;
        // Square images, or calls that don't keep the ratio, are stretched to fill the whole
        // square.
        if( !keepAspectRatio || img.Height == img.Width ) {
            x = y = 0;
            height = width = size;
        } else {
            // A wider image fills the width and is centred vertically: 200x100 at size 32 gives
            // ratio 2, height 16, y 8.
            float ratio = (float)img.Width / img.Height;
            if( ratio > 1 ) {
                width = size;
                height = (int)( size / ratio );
                x = 0;
                y = ( size - height ) / 2;
            } else {
                // A taller image fills the height and is centred horizontally; integer truncation
                // can leave the two margins one pixel apart.
                width = (int)( size * ratio );
                height = size;
                y = 0;
                x = ( size - width ) / 2;
            }
        }
        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        graphics.DrawImage( img, x, y, width, height );
        graphics.Flush();
        // The icon is an owned copy of a handle made from the bitmap; the handle itself is
        // destroyed on Windows (Mono has no user32 DestroyIcon).
        var hIcon = square.GetHicon();
        var icon = (Icon)Icon.FromHandle(hIcon).Clone();
        if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT) DestroyIcon(hIcon);
        return icon;
    }

    /// <summary>
    /// Frees the native icon handle from GetHicon; it is called only when the platform is Win32NT.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool DestroyIcon( System.IntPtr hIcon );
}
