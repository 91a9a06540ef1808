/*
 * Checks an uploaded image's byte length and pixel dimensions against fixed limits.
 */
using Selratia.BrandAndDesign.Abstractions.Exceptions;

namespace Selratia.BrandAndDesign.Backend.Domain;

public static class ImageDimensionValidator
{
    public const int MaxImageWidth = 1024;
    public const int MaxImageHeight = 1024;
    
    /// <summary>
    /// 1MB
    /// </summary>
    private const int MaxImageLength = 1048576;
    
    public static bool IsLengthSupported(long imageLength)
    {
        // The upper bound is exclusive: 1048575 bytes pass, while 1048576 bytes and zero bytes
        // fail.
        return imageLength > 0 && imageLength < MaxImageLength;
    }
    
    public static bool AreWidthAndHeightSupported(int imageWidth, int imageHeight)
    {
        // Both bounds are inclusive, so 1024 by 1024 passes while 1025 by 1 or 0 by 10 fails.
        return imageWidth > 0 
               && imageWidth <= MaxImageWidth 
               && imageHeight > 0 
               && imageHeight <= MaxImageHeight;
    }
    
    public static void CheckWidthAndHeight(int imageWidth, int imageHeight)
    {
        // The exception carries the given size and both maximums.
        if(AreWidthAndHeightSupported(imageWidth, imageHeight) == false)
            throw new ImageDimensionsNotSupportedException(imageWidth, imageHeight, MaxImageWidth,MaxImageHeight);
    }
}
