/*
 * Converts System.Drawing images to and from encoded byte arrays through in-memory streams. The
 * Bmp and Png helpers only fix the format passed to ImageToByteArray, and ByteArrayToImage decodes
 * whatever format the bytes hold into a Bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C5.Interfaces;

namespace C5.Utils
{
    public class ImageConverter : IImageConverter
    {
        // Convert Image into byte[]
        // ImageFormat.Jpeg doesn't support transparency
        public byte[] ImageToByteArrayUsingBmpFormat(Image imageIn)
        {
            return ImageToByteArray(imageIn, ImageFormat.Bmp);
        }

        public byte[] ImageToByteArrayUsingPngFormat(Image imageIn)
        {
            return ImageToByteArray(imageIn, ImageFormat.Png);
        }

        public byte[] ImageToByteArray(Image imageIn, ImageFormat imageFormat)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, imageFormat);
            return ms.ToArray();
        }

        // Convert byte[] into Image
        public Bitmap ByteArrayToImage(byte[] byteArrayIn)
        {
            // The stream is left open because GDI+ needs the source stream to stay available for
            // as long as a Bitmap built from it is used.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return new Bitmap(ms);
        }
    }
}
