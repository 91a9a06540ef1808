/*
 * Declares reading typed values from an archive through out parameters. Most overloads return an
 * int; the char, DateTime and Guid overloads return nothing. The byte-array read takes a
 * caller-given size.
 */
using System;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.CArchive
{
    public interface IArchiveReader
    {
        int Read(out string s);

        int Read(out short n);

        int Read(out uint n);

        int Read(out int n);

        void Read(out char ch);

        int Read(out float d);

        int Read(out double d);

        int Read(out byte d);

        void Read(out DateTime dt);

        int Read(out bool b);

        void Read(out Guid guid);

        int Read(out byte[] buffer, int bufferSize);
    }
}
