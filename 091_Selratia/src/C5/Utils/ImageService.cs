/*
 * Thin wrapper over System.Drawing image operations, so callers reach bitmap creation, file
 * loading, and size and pixel-format queries through an interface. It also maps a file name to a
 * MIME type by reading the "Content Type" value under the extension's key in the Windows
 * registry's classes root.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C5.Interfaces;

namespace C5.Utils
{
    public class ImageService : IImageService
    {
        public Bitmap CreateBitmap(Image image)
        {
            return new Bitmap(image);
        }

        public Bitmap CreateBitmap(Stream stream)
        {
            return new(stream);
        }

        public Image FromFile(string source)
        {
            return Image.FromFile(source);
        }

        /// <summary>
        /// Images count as different when width, height or pixel format differ; pixel contents are
        /// not compared.
        /// </summary>
        public bool IsDifferent(Image image1, Image image2)
        {
            return image1.Width != image2.Width || image1.Height != image2.Height || image1.PixelFormat != image2.PixelFormat;
        }

        public int GetWidth(Image image)
        {
            return image.Width;
        }

        public int GetHeight(Image image)
        {
            return image.Height;
        }

        public PixelFormat GetPixelFormat(Image image)
        {
            return image.PixelFormat;
        }

        /// <summary>
        /// The default type stays when the registry has no key for the extension or the key has no
        /// Content Type value. The extension is lower-cased first, so ".PNG" is looked up as
        /// ".png".
        /// </summary>
        public string MimeTypeFromFileName(string filename)
        {
            var mimetype = "application/octetstream";

            var extension = Path.GetExtension(filename);
            string ext = null;
            if (extension != null)
            {
                ext = extension.ToLower();
                var regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext);
                var o = regKey?.GetValue("Content Type");
                if (o != null) mimetype = o.ToString();
            }

            return mimetype;
        }
    }
}
