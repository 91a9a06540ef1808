/*
 * Static helpers for multipart requests: detecting a multipart content type, extracting and
 * length-checking its boundary, and telling plain form fields from file parts by their
 * Content-Disposition.
 */
using System;
using System.IO;
using Microsoft.Net.Http.Headers;

namespace ObriLin.Web.Helpers
{
    public class MultipartRequestHelper
    {
        // Content-Type: multipart/form-data; boundary="----WebKitFormBoundarymx2fSWqWSd0OxQqq"
        // The spec at https://tools.ietf.org/html/rfc2046#section-5.1 states that 70 characters is a reasonable limit.
        public static string GetBoundary(MediaTypeHeaderValue contentType, int lengthLimit)
        {
            // Quotes are removed before the checks, so the length limit applies to the unquoted
            // boundary.
            var boundary = HeaderUtilities.RemoveQuotes(contentType.Boundary).Value;

            // A missing or whitespace-only boundary is rejected. With a lengthLimit of 70, a
            // 70-character boundary passes and a 71-character one throws.
            if (string.IsNullOrWhiteSpace(boundary))
            {
                throw new InvalidDataException("Missing content-type boundary.");
            }

            if (boundary.Length > lengthLimit)
            {
                throw new InvalidDataException(
                    $"Multipart boundary length limit {lengthLimit} exceeded.");
            }

            return boundary;
        }

        public static bool IsMultipartContentType(string contentType)
        {
            // Matches the text anywhere in the header, ignoring case, so "Multipart/mixed" also
            // counts.
            return !string.IsNullOrEmpty(contentType)
                   && contentType.IndexOf("multipart/", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// A part counts as a form field only when neither filename nor filename* is present; the
        /// disposition type is compared case-sensitively.
        /// </summary>
        public static bool HasFormDataContentDisposition(
            ContentDispositionHeaderValue contentDisposition)
        {
            // Content-Disposition: form-data; name="key";
            return contentDisposition.DispositionType.Equals("form-data")
                   && string.IsNullOrEmpty(contentDisposition.FileName.Value)
                   && string.IsNullOrEmpty(contentDisposition.FileNameStar.Value);
        }

        /// <summary>
        /// The file counterpart: a form-data part with at least one of filename or filename* set.
        /// </summary>
        public static bool HasFileContentDisposition(
            ContentDispositionHeaderValue contentDisposition)
        {
            // Content-Disposition: form-data; name="myfile1"; filename="Misc 002.jpg"
            return contentDisposition.DispositionType.Equals("form-data")
                   && (!string.IsNullOrEmpty(contentDisposition.FileName.Value)
                       || !string.IsNullOrEmpty(contentDisposition.FileNameStar.Value));
        }
    }
}
