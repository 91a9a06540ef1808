using System;
using System.IO;

namespace Selratia.ColorHub.Utils
{
    /// <summary>
    /// Pairs a stream with a separate disposable. Dispose disposes only that second object and
    /// never calls Dispose on Stream directly.
    /// </summary>
    public class StreamableDisposible : IStreamableDisposible, IDisposable
    {
        public Stream Stream { get; }
        
        private readonly IDisposable toDisposeOf;

        public StreamableDisposible(Stream stream, IDisposable toDisposeOf)
        {
            Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            this.toDisposeOf = toDisposeOf;
        }

        public void Dispose()
        {
            toDisposeOf.Dispose();
        }
    }
}
