using System.IO.Compression;
using System.Text;

namespace Selratia.ColorHub.Utils
{
    public class CompressionUtil
    {
        // indicates whether the compression algo used is GZIP or DEFLATE.
        protected const byte Gzip = 0x00;
        
        /// <summary>
        /// Compress a string to a byte array, writing a one byte header to represent format.
        /// </summary>
        public static async Task<byte[]> CompressToArrayAsync(string input)
        {
            // ToArray copies the whole buffer regardless of the stream's position, so the header
            // byte is included.
            using var memStream = await CompressToStreamAsync(input);
            return memStream.ToArray();
        }

        /// <summary>
        /// Compress a string to a stream, writing a one byte header to represent format.
        /// </summary>
        public static async Task<MemoryStream> CompressToStreamAsync(string input)
        {
            var inputBytes = Encoding.UTF8.GetBytes(input);

            var memStream = new MemoryStream();
            // The header goes before the gzip data; DecompressAsync reads and checks it before
            // handing the rest to GZipStream.
            memStream.WriteByte(Gzip);
            var zipStream = new GZipStream(memStream, CompressionMode.Compress, leaveOpen: true);

            await zipStream.WriteAsync(inputBytes);

            // Disposing writes the final block and the gzip trailer; leaveOpen keeps memStream usable
            await zipStream.DisposeAsync();

            // The stream is returned positioned at its end; DecompressAsync rewinds seekable
            // streams itself.
            return memStream;
        }

        /// <summary>
        /// Compress a stream to a stream, writing a one byte header to represent format.
        /// Note that if the underlying stream does not support seeking then the destination stream
        /// must be empty initially or must have had its position explicitly set.
        /// </summary>
        public static async Task CompressStreamToStreamAsync(Stream inputStream, Stream outputStream)
        {
            // Written at the output's current position, so the header lands wherever the caller
            // left the stream.
            outputStream.WriteByte(Gzip);

            // leaveOpen as we are working with a provided stream which we do not want to close
            var zipStream = new GZipStream(outputStream, CompressionMode.Compress, leaveOpen: true);
            await using var _ = zipStream;
            // Copies from the input's current position onward, not from its start.
            await inputStream.CopyToAsync(zipStream);
            
            // Forces write of all bytes in buffer to underlying stream
            await zipStream.FlushAsync();
        }

        /// <summary>
        /// Decompress a stream to a string, reading a one byte header to check format.
        /// </summary>
        public static async Task<string> DecompressAsync(Stream compressedStream)
        {
            // Compressed bytes are read in 4096-byte chunks.
            var buffer = new byte[4096];

            // Check position to avoid issue where attempt to set position fails
            if (compressedStream.CanSeek && compressedStream.Position != 0)
            {
                // Rewinding ensures the header byte is read first, even if the caller has already
                // written to or read from the stream.
                compressedStream.Position = 0;
            }
            
            // On an empty stream ReadByte returns -1, which casts to 255, so this fails the header
            // check below with InvalidDataException.
            var format = (byte) compressedStream.ReadByte();

            // Use fast check to confirm that stream was indeed compressed with this class
            if (format != Gzip)
            {
                throw new InvalidDataException("Unexpected format found when decompressing data.");
            }
            
            var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress);
            // Pre-sizes to four characters per compressed byte when the length is known; 1000
            // bytes reserve 4000 chars. This is only a starting capacity and the builder still
            // grows.
            var resultString = compressedStream.CanSeek ? new StringBuilder((int) compressedStream.Length * 4) : new StringBuilder();

            // A decoder keeps multi-byte characters intact across buffer boundaries
            var decoder = Encoding.UTF8.GetDecoder();
            // Sized for the worst case of one decoded chunk: GetMaxCharCount(4096) is 4097, so
            // GetChars never overruns it.
            var chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];

            while (true)
            {
                var read = await zipStream.ReadAsync(buffer);
                // A read of zero marks the end of the decompressed data.
                if (read <= 0)
                    break;

                var charCount = decoder.GetChars(buffer, 0, read, chars, 0);
                resultString.Append(chars, 0, charCount);
            }

            return resultString.ToString();
        }

        /// <summary>
        /// Decompress a byte array to a string, reading a one byte header to check format.
        /// </summary>
        public static async Task<string> DecompressAsync(byte[] compressedBytes)
        {
            // Wraps the array without copying it; the overload for streams then checks the header
            // and decompresses from position 0.
            await using var memStream = new MemoryStream(compressedBytes);

            return await DecompressAsync(memStream);
        }
    }
}
