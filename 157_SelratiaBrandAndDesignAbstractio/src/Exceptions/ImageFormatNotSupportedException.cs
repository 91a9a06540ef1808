/*
 * Reports an unsupported image format, as HTTP 400 with code BD22.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class ImageFormatNotSupportedException : HttpException
{
    public ImageFormatNotSupportedException() : base("Image format not supported", 400, ErrorCode.BD22)
    {
    }
}
