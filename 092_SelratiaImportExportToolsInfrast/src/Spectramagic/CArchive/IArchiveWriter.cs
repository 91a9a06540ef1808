/*
 * Declares writing typed values to an archive, one void overload per type. It matches the reader's
 * types except short, byte and byte arrays.
 */
using System;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.CArchive
{
    public interface IArchiveWriter
    {
        void Write(char ch);

        void Write(uint n);

        void Write(int n);

        void Write(float d);

        void Write(double d);

        void Write(DateTime dt);

        void Write(bool b);

        void Write(string s);

        void Write(Guid guid);
    }
}
