/*
 * Reports an image content type that uploads do not accept, as HTTP 415 with code BD9.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class ImageContentTypeNotSupportedException : HttpException
{
    public ImageContentTypeNotSupportedException(string contentType) : base($"Content type {contentType} not supported for images upload.", 415, ErrorCode.BD9)
    {
    }
}
