/*
 * Reads primitive values, strings, dates and GUIDs from a stream in the layouts ArchiveWriter
 * produces. Every fixed-size value goes through Read(out byte[], int), which throws when the
 * stream yields fewer bytes than asked, so a truncated stream stops with an exception rather than
 * giving a partial value. The int results are the number of bytes read, or of chars for strings.
 */
using System;
using System.IO;
using System.Text;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.CArchive;


public class ArchiveReader : IArchiveReader
{
    private readonly BinaryReader reader;
    private const int MIndex = 0;

    /// <summary>
    /// The BinaryReader uses its default UTF-8 encoding, which decides how the chars of strings are
    /// decoded.
    /// </summary>
    public ArchiveReader(Stream stream)
    {
        this.reader = new BinaryReader(stream);
    }

    /// <summary>
    /// Reads an Int32 char count, then that many chars. On a seekable stream a count above the
    /// remaining bytes is rejected before allocating, since each char takes at least one byte; for
    /// example a count of 10 with 4 bytes left throws. A negative count throws on any stream.
    /// </summary>
    public int Read(out String s)
    {
        int n;
        this.Read(out n);
        Stream baseStream = this.reader.BaseStream;
        if (n < 0 || (baseStream.CanSeek && n > baseStream.Length - baseStream.Position))
        {
            throw new Exception();
        }
        char[] buf = new char[n];
        // Counts decoded chars, not bytes, so a multi-byte character uses more stream bytes than
        // it adds to r.
        int r = this.reader.Read(buf, 0, n);
        if (r != n)
        {
            throw new Exception();
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(buf);
        s = sb.ToString();
        return r;
    }

    public int Read(out short n)
    {
        byte[] bytes;
        int r = this.Read(out bytes, 2);
        n = BitConverter.ToInt16(bytes, 0);
        return r;
    }

    public int Read(out uint n)
    {
        byte[] bytes;
        int r = this.Read(out bytes, 4);
        n = BitConverter.ToUInt32(bytes, 0);
        return r;
    }

    public int Read(out int n)
    {
        byte[] bytes;
        int r = this.Read(out bytes, 4);
        n = BitConverter.ToInt32(bytes, 0);
        return r;
    }

    /// <summary>
    /// Reads the 8 bytes holding a DateTime's binary form.
    /// </summary>
    private void Read(out long n)
    {
        byte[] bytes;
        this.Read(out bytes, 8);
        n = BitConverter.ToInt64(bytes, 0);
    }

    public void Read(out char ch)
    {
        short s;
        this.Read(out s);
        // Two bytes are read as a signed short and kept bit for bit, so chars at or above 0x8000,
        // written by the writer as negative shorts, are read back.
        ch = unchecked((char)s);
    }

    public int Read(out float d)
    {
        byte[] bytes;
        int r = this.Read(out bytes, 4);
        d = BitConverter.ToSingle(bytes, 0);
        return r;
    }

    public int Read(out double d)
    {
        byte[] bytes;
        int r = this.Read(out bytes, 8);
        d = BitConverter.ToDouble(bytes, 0);
        return r;
    }

    public int Read(out byte d)
    {
        byte[] bytes;
        int r = this.Read(out bytes, 1);
        d = bytes[0];
        return r;
    }

    /// <summary>
    /// Expects the 64-bit value from DateTime.ToBinary, which carries the Kind, so a date written
    /// by ArchiveWriter comes back with the same Kind.
    /// </summary>
    public void Read(out DateTime dt)
    {
        long n;
        this.Read(out n);
        dt = DateTime.FromBinary(n);
    }

    /// <summary>
    /// Any nonzero byte reads as true.
    /// </summary>
    public int Read(out bool b)
    {
        byte[] bytes;
        int r = this.Read(out bytes, 1);
        b = BitConverter.ToBoolean(bytes, 0);
        return r;
    }

    /// <summary>
    /// Reads 16 bytes in the order Guid.ToByteArray gives them, matching ArchiveWriter.Write(Guid).
    /// </summary>
    public void Read(out Guid guid)
    {
        byte[] bytes;
        this.Read(out bytes, 16);
        guid = new Guid(bytes);
    }

    /// <summary>
    /// Allocates a new buffer on each call; a short read throws a general Exception, a size of 0
    /// returns an empty buffer, and a negative size fails when allocating.
    /// </summary>
    public int Read(out byte[] buffer, int bufferSize)
    {
        buffer = new byte[bufferSize];
        int n = this.reader.Read(buffer, 0, bufferSize);
        if (n != bufferSize)
        {
            throw new Exception();
        }
        return n;
    }
}
