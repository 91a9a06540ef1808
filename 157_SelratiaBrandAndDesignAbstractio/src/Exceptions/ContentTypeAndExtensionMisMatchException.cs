/*
 * Reports an image upload whose content type and file extension disagree, as HTTP 415 with code
 * BD18.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class ContentTypeAndExtensionMisMatchException : HttpException
{
    public ContentTypeAndExtensionMisMatchException(string contentType, string extension) : base($"Content type {contentType} and extension {extension} does not match for images upload.", 415, ErrorCode.BD18)
    {
    }
}
