/*
 * Declares the creation of a ZipArchive over a given stream, behind an interface.
 */
using System.IO;
using System.IO.Compression;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IZipArchiveAdapter
{
  ZipArchive CreateZipArchive(Stream s);
}
