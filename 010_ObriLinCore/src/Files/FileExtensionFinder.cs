/*
 * Returns the text after the last dot, or "tar.gz" for names ending so; a dotless name comes back
 * whole.
 */
using System;

namespace ObriLin.Core.Files;

public static class FileExtensionFinder
{
    public static string GetFileExtension(ref string fileName)
    {
        if (fileName.EndsWith("tar.gz"))
        {
            return "tar.gz";
        }

        return fileName[(fileName.LastIndexOf('.') + 1)..];
    }
}
