/*
 * Reads a text file or stream to its end and returns the lines in order, without their line
 * terminators. The path overloads open the file read-only with shared read access and asynchronous
 * sequential I/O, then hand the stream to the stream overload. Overloads without an encoding use
 * UTF-8.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Filesystem;

public class FileReader : IFileReader
{
 public async Task<IEnumerable<string>> ReadAllLinesAsync(string path)
 {
  return await ReadAllLinesAsync(path, Encoding.UTF8).ConfigureAwait(false);
 }

 public async Task<IEnumerable<string>> ReadAllLinesAsync(Stream stream)
 {
  return await ReadAllLinesAsync(stream, Encoding.UTF8).ConfigureAwait(false);
 }

 public async Task<IEnumerable<string>> ReadAllLinesAsync(string path, Encoding encoding)
 {
  using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.Asynchronous | FileOptions.SequentialScan))
  {
   return await ReadAllLinesAsync(stream, encoding).ConfigureAwait(false);
  }
 }

 public async Task<IEnumerable<string>> ReadAllLinesAsync(Stream stream, Encoding encoding)
 {
  IList<string> lines = new List<string>();
  // Disposing the reader also closes the passed stream, so callers of the stream overloads cannot
  // reuse it afterwards; an empty stream yields an empty list.
  using (StreamReader reader = new StreamReader(stream, encoding))
  {
   string line;
   while((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
   {
    lines.Add(line);
   }
  }
   
  return lines;
 }
}
