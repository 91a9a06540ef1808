using System.Net.Http;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Since this needs to be thread-safe, i.e. not to be disposed for reasons of re-using in parallel running pos and wes adapter.
    /// </summary>
    internal class NonDisposingHttpStreamContent : StreamContent
    {
        /// <summary>
        /// Only accepts the non-disposing stream, so the wrapped backup stream stays open whatever
        /// the content does.
        /// </summary>
        public NonDisposingHttpStreamContent(NonDisposingReadOnlyStream content)
            : base(content)
        {
        }

        /// <summary>
        /// Same as above with an explicit read buffer size.
        /// </summary>
        public NonDisposingHttpStreamContent(NonDisposingReadOnlyStream content, int bufferSize)
            : base(content, bufferSize)
        {
        }

        /// <summary>
        /// Do not dispose this stream content by default.
        /// </summary>
        /// <param name="disposing">Dispose now?.</param>
        protected override void Dispose(bool disposing)
        {
        }
    }
}
