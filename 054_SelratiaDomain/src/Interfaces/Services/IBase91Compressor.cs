namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Encodes byte arrays into printable characters (code page 91)
/// </summary>
/// <remarks>Background info: https://en.wikipedia.org/wiki/Binary-to-text_encoding</remarks>
public interface IBase91Compressor
{
    /// <summary>
    /// Marker placed at the start of compressed text; DeCompress is meant to reverse Compress.
    /// </summary>
    string PrefixMark { get; }
    string Compress(string s);
    string DeCompress(string s);
}
