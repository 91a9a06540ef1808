using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Defines an interface for a class that wraps an <see cref="StreamReader"/>.
/// </summary>
public interface IFileReader
{
    /// <summary>
    /// Reads all lines in a specified file.
    /// </summary>
    /// <param name="path">The file of which to read all lines.</param>
    /// <returns>An IEnumerable containing all lines.</returns>
    Task<IEnumerable<string>> ReadAllLinesAsync(string path);

    /// <summary>
    /// Reads all lines in this stream.
    /// </summary>
    /// <param name="stream">The stream to read all lines from.</param>
    /// <returns>An IEnumerable containing all lines.</returns>
    Task<IEnumerable<string>> ReadAllLinesAsync(Stream stream);

    /// <summary>
    /// Reads all lines in a specified file with a specified <see cref="Encoding"/>.
    /// </summary>
    /// <param name="path">The file of which to read all lines.</param>
    /// <param name="encoding">The encoding of the file to be read with.</param>
    /// <returns>An IEnumerable containing all lines.</returns>
    Task<IEnumerable<string>> ReadAllLinesAsync(string path, Encoding encoding);

    /// <summary>
    /// Reads all lines in this stream with a specified <see cref="Encoding"/>.
    /// </summary>
    /// <param name="stream">The stream to read all lines from.</param>
    /// <param name="encoding">The encoding of the stream to be read with.</param>
    /// <returns>An IEnumerable containing all lines.</returns>
    Task<IEnumerable<string>> ReadAllLinesAsync(Stream stream, Encoding encoding);
}
