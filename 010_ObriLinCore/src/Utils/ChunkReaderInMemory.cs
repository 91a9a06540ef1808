/*
 * Collects numbered text chunks in memory and joins them in order of their numbers once all have
 * arrived. The first call fixes the expected total. Finished becomes true when that many distinct
 * chunks are stored, and GetResult then writes them in key order into a new stream positioned at
 * its start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObriLin.Core.Utils
{
    public class ChunkReaderInMemory : IChunkProcessor
    {
        private readonly Dictionary<int, string> chunks = new Dictionary<int, string>();

        public bool Finished { get; private set; }

        private int expectedItems = 0;
        public void AddJunk(int item, int numItems, string piece)
        {
            // The first call sets the expected chunk total; every later call must report the same
            // total.
            if(expectedItems == 0) {
                expectedItems = numItems;
            }

            if(numItems != expectedItems) {
                throw new Exception("Junks size changed!");
            }

            // Dictionary.Add throws on a chunk number that was already received, so a duplicate
            // cannot count twice toward completion.
            chunks.Add(item, piece);

            if (chunks.Count == numItems) {
                Finished = true;
            }
        }

        public Stream GetResult()
        {
            Stream stream = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(stream);
            // Example: chunks 2, 0 and 1 arriving in that order are written as 0, 1, 2.
            foreach(var kc in chunks.OrderBy(p => p.Key)) {
                streamWriter.Write(kc.Value);
            }

            streamWriter.Flush();
            stream.Position = 0;
            return stream;
        }

        public void Dispose()
        {
        }
    }
}
