/*
 * Reads and writes the header of an LRP file: a 16-bit database count, a 2-byte field, a
 * 5-character version and 503 bytes of padding. Read keeps the 2-byte field as its number in text.
 * Write fills that field and the padding with empty strings.
 */
namespace Selratia.Services.ImportExport.Largo;

using Selratia.Services.Serialization;

public class LargoLrpHeader {
    public short NumberOfDatabases { get; set; }
    public string Unknown0 { get; set; }
    public string Version { get; set; }

    public LargoLrpHeader Read(Stream inStream) {
        BinaryReader binaryReader = new BinaryReader(inStream);
        this.NumberOfDatabases = binaryReader.ReadInt16();
        this.Unknown0 = binaryReader.ReadInt16().ToString();
        this.Version = binaryReader.ReadStringTrimmed(5);
        binaryReader.ReadBytes(400 + 103);
        return this;
    }

    public void Write(Stream inStream) {
        BinaryWriter binaryWriter = new BinaryWriter(inStream);
        binaryWriter.Write(this.NumberOfDatabases);
        binaryWriter.WriteStringTrimmed(string.Empty, 2);
        binaryWriter.WriteStringTrimmed(this.Version, 5);
        binaryWriter.WriteStringTrimmed(string.Empty, 400 + 103);
    }
}
