/*
 * Fixed registry of supported image formats, each pairing a MIME content type, a dotted file
 * extension and the stored enum. Every instance registers itself from its constructor in a list
 * and in a dictionary keyed by extension, and the static queries read those collections.
 */
using Microsoft.Extensions.Primitives;

namespace Selratia.BrandAndDesign.Backend.Domain;

public class BrandItemImageType
{
    public readonly string ContentType;
    public readonly string Extension;
    public readonly BrandItemImageTypeEnum ImageTypeEnum;
    /// <summary>
    /// These two collections must stay declared above the instances, because static fields
    /// initialize in textual order and the constructor adds to them.
    /// </summary>
    private static readonly List<BrandItemImageType> All = new();
    private static readonly Dictionary<string,BrandItemImageType> AllDictionaryByExtension = new();

    public static readonly BrandItemImageType Jpeg = new BrandItemImageType(
        "image/jpeg",
        ".jpeg",
        BrandItemImageTypeEnum.Jpeg
        );

    /// <summary>
    /// Unlike the other JPEG extensions, .jpg maps to its own enum value.
    /// </summary>
    public static readonly BrandItemImageType Jpg = new BrandItemImageType(
        "image/jpeg",
        ".jpg",
        BrandItemImageTypeEnum.Jpg
        );

    public static readonly BrandItemImageType Jfif = new BrandItemImageType(
        "image/jpeg",
        ".jfif",
        BrandItemImageTypeEnum.Jpeg
    );
        
    public static readonly BrandItemImageType Pjp = new BrandItemImageType(
        "image/jpeg",
        ".pjp",
        BrandItemImageTypeEnum.Jpeg
    );
        
    public static readonly BrandItemImageType Pjpeg = new BrandItemImageType(
        "image/jpeg",
        ".pjpeg",
        BrandItemImageTypeEnum.Jpeg
    );

    public static readonly BrandItemImageType Png = new BrandItemImageType(
        "image/png",
        ".png",
        BrandItemImageTypeEnum.Png
    );

    public static readonly BrandItemImageType Tiff = new BrandItemImageType(
        "image/tiff",
        ".tiff",
        BrandItemImageTypeEnum.Tiff
    );

    public static readonly BrandItemImageType Tif = new BrandItemImageType(
        "image/tiff",
        ".tif",
        BrandItemImageTypeEnum.Tiff
    );
    
    public static bool IsContentTypeSupported(string contentType)
    {
        // The match is exact and case-sensitive, so "image/PNG" is not supported.
        return All.Select(x => x.ContentType).Contains(contentType);
    }

    public static bool IsExtensionSupported(string extension)
    {
        // Keys include the leading dot, so ".PNG" matches after lowercasing but "png" does not.
        return AllDictionaryByExtension.ContainsKey(extension.ToLower());
    }

    public bool IsTiff => ContentType == "image/tiff";

    public static BrandItemImageType FromExtension(string extension)
    {
        var e = extension.ToLower();
        // An unsupported extension yields null rather than an exception.
        if (!IsExtensionSupported(e))
            return null;
        
        return AllDictionaryByExtension[e];
    }

    private BrandItemImageType(string contentType, string extension,
        BrandItemImageTypeEnum imageTypeEnum)
    {
        ContentType = contentType;
        Extension = extension;
        ImageTypeEnum = imageTypeEnum;
        All.Add(this);
        // Dictionary.Add throws on a repeated extension, so each instance needs a distinct
        // extension; repeated content types are fine.
        AllDictionaryByExtension.Add(extension, this);
    }


    
}
