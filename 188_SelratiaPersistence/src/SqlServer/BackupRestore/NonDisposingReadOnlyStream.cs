using System.IO;
using System.Threading.Tasks;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    ///     Readonly stream decorator that is never disposed.
    /// </summary>
    public class NonDisposingReadOnlyStream : Stream
    {
        /// <summary>
        /// Not owned: this wrapper never closes it, so whoever created it must dispose it.
        /// </summary>
        private Stream readStream;

        /// <summary>
        ///     Initializes a new instance of the <see cref="NonDisposingReadOnlyStream" /> class.
        /// </summary>
        /// <param name="innerStream">Inner stream.</param>
        public NonDisposingReadOnlyStream(Stream innerStream)
        {
            readStream = innerStream;
        }

        /// <summary>
        /// Do not dispose this stream content by default.
        /// </summary>
        /// <param name="disposing">Dispose now?.</param>
        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Also a no-op so async disposal leaves the inner stream open.
        /// </summary>
#if NETCOREAPP3_0_OR_GREATER
        public override ValueTask DisposeAsync() => ValueTask.CompletedTask;
#endif

        /// <inheritdoc />
        public override void Flush()
        {
        }

        /// <inheritdoc />
        public override void Close()
        {
        }

        /// <inheritdoc />
        public override int Read(byte[] buffer, int offset, int count)
        {
            return readStream.Read(buffer, offset, count);
        }

        /// <inheritdoc />
        public override long Seek(long offset, SeekOrigin origin)
        {
            // Seeking moves the shared inner stream, so readers sharing it see each other's
            // position.
            return readStream.Seek(offset, origin);
        }

        /// <inheritdoc />
        public override void SetLength(long value)
        {
        }

        /// <inheritdoc />
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        /// <inheritdoc />
        public override bool CanRead => readStream.CanRead;

        /// <inheritdoc />
        public override bool CanSeek => readStream.CanSeek;

        /// <inheritdoc />
        public override bool CanWrite => false;

        /// <inheritdoc />
        public override long Length => readStream.Length;

        /// <inheritdoc />
        public override long Position { get => readStream.Position; set => readStream.Position = value; }
    }
}
