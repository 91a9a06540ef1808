/*
 * Read-only view of a file chunk's name, index, chunk count, total size and content type.
 */
namespace Selratia.Framework.Abstractions.Restore
{
    public interface IChunkMetaData
    {
        string FileName { get; }
        int ChunkIndex { get; }
        int TotalChunks { get; }
        long TotalFileSize { get; }
        string ContentType { get; }
    }
}
