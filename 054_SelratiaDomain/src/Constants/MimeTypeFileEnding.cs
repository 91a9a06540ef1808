/*
 * Pairs three image MIME types with their file extensions and looks an entry up by MIME type
 * string, returning null for anything not registered.
 */
namespace Selratia.Domain.Constants;

public class MimeTypeFileEnding
{
    private static readonly Dictionary<string, MimeTypeFileEnding> Dictionary = [];

    public static MimeTypeFileEnding ImageJpeg = new(
        "image/jpeg",
        [".jpg", ".jpeg"]);

    public static MimeTypeFileEnding ImagePng = new(
        "image/png",
        [".png"]);

    public static MimeTypeFileEnding ImageTiff = new(
        "image/tiff",
        [".tiff"]);

    private MimeTypeFileEnding(
        string mimeType,
        string[] extensions)
    {
        MimeType = mimeType;
        Extensions = extensions;

        Dictionary.Add(mimeType, this);
    }

    public string MimeType { get; }

    public string[] Extensions { get; }

    public static MimeTypeFileEnding TryGetFromMimeType(string mimeType)
    {
        // Null is swapped for an empty string because a null key would make TryGetValue throw.
        // Matching is exact and case-sensitive, so "image/jpg" and "IMAGE/PNG" give null.
        return Dictionary.TryGetValue(mimeType ?? "", out var mimeTypeFileEnding)
            ? mimeTypeFileEnding
            : null;
    }
}
