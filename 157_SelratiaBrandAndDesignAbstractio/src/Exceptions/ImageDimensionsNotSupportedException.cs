/*
 * Reports an image larger than allowed, quoting actual and maximum dimensions, as HTTP 400 with
 * code BD12.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class ImageDimensionsNotSupportedException : HttpException
{
    public ImageDimensionsNotSupportedException(int imageWidth, int imageHeight, int maxImageWidth, int maxImageHeight) : base($"Image size is not valid ({imageWidth}x{imageHeight}); must be at maximum {maxImageWidth}x{maxImageHeight}", 400, ErrorCode.BD12)
    {
    }
}
