using System.IO;
using ObriLin.Core.Conversion;

namespace ObriLin.Core.Files.Processing
{
    /// <summary>
    /// Base class for processing units to be used in the ramphastos fileprocessing pipeline.
    /// </summary>
    public abstract class FileProcessingUnit
    {
        /// <summary>
        /// Process the given file.
        /// </summary>
        /// <param name="fileStream">The file to be processed as a Stream.</param>
        /// <returns>The file filestream after processing.</returns>
        public abstract Stream ProcessFile(Stream fileStream);

        /// <summary>
        /// Creates a stream from a string.
        /// </summary>
        /// <param name="s">The string to be created from.</param>
        /// <returns>The created stream.</returns>
        protected Stream StreamFromString(string s)
        {
            // Shared helpers so subclasses work on text rather than raw streams.
            return StreamConversion.StreamFromString(s);
        }

        /// <summary>
        /// Creates a string from a stream.
        /// </summary>
        /// <param name="fileStream">The stream to be ceated from.</param>
        protected string StringFromStream(Stream fileStream)
        {
            return StreamConversion.StringFromStream(fileStream);
        }
    }
}
