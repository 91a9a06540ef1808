/*
 * Disposable internal contract that takes indexed string pieces and exposes Finished and a result
 * Stream.
 */
using System;
using System.IO;

namespace ObriLin.Core.Utils {
    internal interface IChunkProcessor : IDisposable {
        void AddJunk(int item, int numItems, string piece);
        bool Finished { get; }
        Stream GetResult();
    }

}
