/*
 * Checks that a path points to an existing zip archive holding a model.xml entry, throwing one
 * exception for a missing file and another for an unusable archive.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Selratia.Domain.Exceptions;

namespace Selratia.Domain.Validation;

public static class BacPacFileValidator
{
    public static void EnsureRestorable(string path)
    {
        if (!File.Exists(path))
        {
            throw new MissingFileException(path);
        }

        if (!IsValidBacPacArchive(path))
        {
            throw new InvalidBacPacFileException(path);
        }
    }

    private static bool IsValidBacPacArchive(string path)
    {
        try
        {
            using var archive = ZipFile.OpenRead(path);

            // FullName must equal model.xml ignoring case, so the entry has to sit at the archive
            // root; a file that is not a zip raises InvalidDataException, which maps to false.
            return archive.Entries.Any(e => string.Equals(e.FullName, "model.xml", StringComparison.OrdinalIgnoreCase));
        }
        catch (InvalidDataException)
        {
            return false;
        }
    }
}
