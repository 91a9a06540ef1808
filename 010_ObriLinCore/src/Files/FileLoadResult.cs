/*
 * Pairs a file name with its content stream as an immutable value, with a None sentinel for a
 * missing file. Real results need a non-empty name, so an empty or null Filename marks only None
 * or default(FileLoadResult), and IsNoneOrDefault tests for either. Equality treats all such empty
 * results as equal and otherwise compares stream references and names.
 */
using System;
using System.IO;

namespace ObriLin.Core.Files
{
    public struct FileLoadResult
    {
        /// <summary>
        /// Shared sentinel holding an empty, non-writable MemoryStream and an empty name, so
        /// readers get a valid zero-length stream instead of null.
        /// </summary>
        public static FileLoadResult None { get; } = new FileLoadResult(new MemoryStream(Array.Empty<byte>(), false));

        private FileLoadResult(Stream fileStream)
        {
            Filename = string.Empty;
            Filestream = fileStream;
        }

        public FileLoadResult(string filename, Stream fileStream)
        {
            ArgumentNullException.ThrowIfNull(filename);
            ArgumentNullException.ThrowIfNull(fileStream);


            // Null was already rejected above; this turns away the empty string, which would make
            // the result indistinguishable from None.
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException(nameof(filename));
            }

            Filename = filename;
            Filestream = fileStream;
        }

        public string Filename { get; }

        public Stream Filestream { get; }

        public string FileExtension => Path.GetExtension(Filename).TrimStart('.');

        /// <summary>
        /// Compares whether the given FileLoadResult is a None element or whether it is equal the default object.
        /// </summary>
        public static bool IsNoneOrDefault(FileLoadResult other)
        {
            // Covers both None, whose name is empty, and default(FileLoadResult), whose name and
            // stream are null.
            return string.IsNullOrEmpty(other.Filename);
        }

        public static bool operator ==(FileLoadResult left, FileLoadResult right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FileLoadResult left, FileLoadResult right)
        {
            return !left.Equals(right);
        }

        public bool Equals(FileLoadResult other)
        {
            // None and default compare equal to each other even though default carries a null
            // stream.
            if (IsNoneOrDefault(other) && IsNoneOrDefault(this))
            {
                return true;
            }

            // The stream reference is compared first, so a default value on the left fails there
            // and never calls Equals on its null name.
            return Filestream == other.Filestream && Filename.Equals(other.Filename);
        }

        public override bool Equals(object obj)
        {
            if (obj is FileLoadResult)
            {
                var other = (FileLoadResult)obj;
                return Equals(other);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Every empty result hashes to 0, matching Equals, which treats them all as equal.
            if (IsNoneOrDefault(this))
            {
                return 0;
            }

            // Equal results share both stream and name, so combining both hashes keeps equal
            // values on equal hash codes.
            return Filestream.GetHashCode() & Filename.GetHashCode();
        }
    }
}
