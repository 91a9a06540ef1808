using System.Drawing;

namespace C5.Interfaces
{
    /// <summary>	Interface for an image converter. </summary>
    public interface IImageConverter
    {
        /// <summary>   Image to byte array using Bmp format. </summary>
        ///
        /// <param name="imageIn">  The imageIn to convert. </param>
        ///
        /// <returns>   Byte array representing the contents of the image. </returns>
        byte[] ImageToByteArrayUsingBmpFormat(Image imageIn);

        /// <summary>   Image to byte array using Png format. </summary>
        ///
        /// <param name="imageIn">  The imageIn to convert. </param>
        ///
        /// <returns>   Byte array representing the contents of the image. </returns>
        byte[] ImageToByteArrayUsingPngFormat(Image imageIn);

        /// <summary>   Image to byte array using the specific given image format. </summary>
        ///
        /// <param name="imageIn">      The imageIn to use. </param>
        /// <param name="imageFormat">  The image format. </param>
        ///
        /// <returns>   Byte array representing the contents of the image. </returns>
        byte[] ImageToByteArray(Image imageIn, System.Drawing.Imaging.ImageFormat imageFormat);

        /// <summary>   Byte array to image. </summary>
        ///
        /// <param name="byteArrayIn">  The byte array in. </param>
        ///
        /// <returns>   The image represented by the byte array. </returns>
        Bitmap ByteArrayToImage(byte[] byteArrayIn);
    }
}
