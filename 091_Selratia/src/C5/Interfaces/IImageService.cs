/*
 * Declares image operations: building bitmaps, loading files, comparing two images, reading size
 * and pixel format, and mapping file names to MIME types.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace C5.Interfaces
{
	public interface IImageService
	{
		Bitmap CreateBitmap(Image image);

		Bitmap CreateBitmap(Stream stream);

		Image FromFile(string source);

		bool IsDifferent(Image image1, Image image2);

		int GetWidth(Image image);

		int GetHeight(Image image);

		PixelFormat GetPixelFormat(Image image);

		string MimeTypeFromFileName(string filename);
	}
}
