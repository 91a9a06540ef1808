/*
 * Writes values in the layouts ArchiveReader reads back, through a BinaryWriter on the given
 * stream with its default UTF-8 encoding. Strings carry an Int32 prefix holding the char count,
 * not the byte count, followed by the encoded chars.
 */
using System;
using System.IO;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.CArchive;


public class ArchiveWriter : IArchiveWriter
{
    private readonly BinaryWriter writer;

    public ArchiveWriter(Stream stream)
    {
        this.writer = new BinaryWriter(stream);
    }

    public void Write(char ch)
    {
        // A char is stored as a 2-byte short. Chars at or above 0x8000 keep their 16 bits and
        // appear as negative shorts.
        this.writer.Write(unchecked((short)ch));
    }

    public void Write(uint n)
    {
        this.writer.Write(n);
    }

    public void Write(int n)
    {
        this.writer.Write(n);
    }

    public void Write(float d)
    {
        this.writer.Write(d);
    }

    public void Write(double d)
    {
        this.writer.Write(d);
    }

    /// <summary>
    /// ToBinary keeps the Kind, which ArchiveReader restores with FromBinary.
    /// </summary>
    public void Write(DateTime dt)
    {
        this.writer.Write(dt.ToBinary());
    }

    public void Write(bool b)
    {
        this.writer.Write(b);
    }

    /// <summary>
    /// A null string throws on s.Length before anything is written. For "é" the prefix is 1,
    /// followed by two UTF-8 bytes.
    /// </summary>
    public void Write(string s)
    {
        this.writer.Write(Convert.ToInt32(s.Length));
        this.writer.Write(s.ToCharArray());
    }

    /// <summary>
    /// Writes the 16 bytes with no length prefix, so the reader must know to read exactly 16.
    /// </summary>
    public void Write(Guid guid)
    {
        byte[] bytes = guid.ToByteArray();
        this.Write(bytes);
    }

    private void Write(byte[] buffer)
    {
        this.writer.Write(buffer);
    }
}
