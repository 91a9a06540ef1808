/*
 * Implements IChunkMetaData as an immutable record for one chunk of a file. It holds the file
 * name, the chunk index, the chunk count, the whole file size and the content type, and the
 * constructor sets them once.
 */
namespace Selratia.Framework.Abstractions.Restore
{
    public class ChunkMetaData : IChunkMetaData
    {
        public ChunkMetaData(string fileName, int chunkIndex, int totalChunks, long totalFileSize, string contentType)
        {
            FileName = fileName;
            ChunkIndex = chunkIndex;
            TotalChunks = totalChunks;
            TotalFileSize = totalFileSize;
            ContentType = contentType;
        }

        public string FileName { get; }
        public int ChunkIndex { get; }
        public int TotalChunks { get; }
        public long TotalFileSize { get; }
        public string ContentType { get; }
    }
}
