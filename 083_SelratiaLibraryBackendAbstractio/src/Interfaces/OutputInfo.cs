/*
 * Bundles an output's base name, extension and content stream, all fixed at construction.
 */
namespace Selratia.Library.Backend.Abstractions.Interfaces;

public class OutputInfo
{
    /// <summary>
    /// Stores the stream reference as given; this class neither opens nor disposes it.
    /// </summary>
    public OutputInfo(string fileNameWithoutExtension, string fileNameExtension, Stream stream)
    {
        FileNameWithoutExtension = fileNameWithoutExtension;
        FileNameExtension = fileNameExtension;
        Stream = stream;
    }

    public string FileNameWithoutExtension { get; }
    public string FileNameExtension { get; }
    public Stream Stream { get; }
}
