/*
 * Exposes a Stream on an object that callers must dispose when done.
 */
namespace Selratia.ColorHub.Utils;

public interface IStreamableDisposible : IDisposable
{
    Stream Stream { get; }
}
