/*
 * Reports the image limit being reached, as HTTP 400, code BD13, quoting the count as limit.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class MaximumImagesLimitReachedException : HttpException
{
    public MaximumImagesLimitReachedException(int imagesCount) : base($"Can't add more images. Limit is {imagesCount}", 400, ErrorCode.BD13)
    {
    }
}
