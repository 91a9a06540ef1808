/*
 * Opens the given stream as a ZipArchive in read mode; disposing the archive also disposes that
 * stream.
 */
using System.IO;
using System.IO.Compression;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.Ef6Persistence.BackupRestore
{
    public class ZipArchiveAdapter : IZipArchiveAdapter
    {
        public ZipArchive CreateZipArchive(Stream s)
        {
            return new ZipArchive(s);
        }
    }
}
