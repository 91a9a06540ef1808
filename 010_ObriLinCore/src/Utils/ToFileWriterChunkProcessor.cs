/*
 * Writes numbered text chunks to a file while they arrive, without keeping them in memory. Chunks
 * arriving in sequence go straight into the main file. After the first out-of-order chunk, every
 * later chunk is written to a side file named path plus ".part" plus its number. When all chunks
 * have been received, the side files are appended to the main file in number order and deleted,
 * and Finished is set. GetResult returns the file path rather than the content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObriLin.Core.Utils
{
    public class ToFileWriterChunkProcessor : IChunkProcessor
    {
        public bool Finished { get; private set; }
        private readonly string path;

        private bool processingInOrder = true;
        private List<int> notYetProcessed = new List<int>();

        private int expectedItems = 0;
        private int numProcessed = 0;
        private int expectedNextJunk = 0;

        private FileStream file;
        private StreamWriter fileWriter;

        public ToFileWriterChunkProcessor(string path)
        {
            this.path = path;
            // FileMode.Create replaces any existing file at this path.
            file = new FileStream(path, FileMode.Create, FileAccess.Write);
            fileWriter = new StreamWriter(file);
        }

        public void AddJunk(int item, int numItems, string piece)
        {
            if (expectedItems == 0) {
                expectedItems = numItems;
                expectedNextJunk = 0;
            }

            if (numItems != expectedItems) {
                throw new Exception("Junks size changed!");
            }

            // Once processingInOrder is false, even the expected next chunk goes to a side file,
            // because appending it directly would put it ahead of side files with lower numbers.
            if (processingInOrder && item == expectedNextJunk) {
                fileWriter.Write(piece);
                expectedNextJunk++;
            }
            else {
                if (notYetProcessed.Contains(item)) {
                    throw new Exception("It seems we receive the same item twice");
                }

                // Example with 3 chunks arriving 0, 2, 1: chunk 0 goes to the main file, 2 to
                // path.part2, and 1 to path.part1; at completion part1 and then part2 are
                // appended.
                processingInOrder = false;
                notYetProcessed.Add(item);
               using (StreamWriter partWriter = new StreamWriter(path + ".part" + item)) {
                    partWriter.Write(piece);
                }
            }

            numProcessed++;

            if (numProcessed == numItems) {
                // We have processed all in order, so we can say we are finished and enable GetResult to return a valid result
                fileWriter.Dispose();
                file.Dispose();

                // The main file is reopened for appending after its writer is closed, so the
                // side-file contents follow the in-order part already written.
                using (FileStream file2 = file = new FileStream(path, FileMode.Append, FileAccess.Write)) {
                    foreach (var partItem in notYetProcessed.OrderBy(p => p)) {
                        var readFile = path + ".part" + partItem;
                        using (Stream partFile = File.OpenRead(readFile)) {
                            partFile.CopyTo(file2);
                        }

                        File.Delete(readFile);
                    }
                }

                Finished = true;
            }
        }

        public Stream GetResult()
        {
            // We return a stream with the path for the main file causing the copy backburner to copy and delete the main file
            Stream stream = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(stream);
            streamWriter.Write(path);
            streamWriter.Flush();
            stream.Position = 0;
            return stream;
        }

        public void Dispose()
        {
            file?.Dispose();
            fileWriter?.Dispose();
        }
    }
}
