using HeyRed.Mime;

namespace ObriLin.Core.MediaType
{
    /// <summary>
    /// Media type of a file extension, for the responses that serve resources and downloads.
    /// Unknown extensions give "application/octet-stream".
    /// </summary>
    public static class MimeTypeMap
    {
        /// <summary>
        /// Takes an extension with or without its leading dot ("js", ".css").
        /// </summary>
        public static string GetMimeType(string extension)
        {
            return MimeTypesMap.GetMimeType("file." + (extension ?? "").TrimStart('.'));
        }
    }
}
