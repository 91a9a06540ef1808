/*
 * Reads and writes the catalog file header: a two-byte catalog count, then a second Int16 kept as
 * its decimal string in Unknown0, then 28 skipped bytes. Write emits the count followed by zero
 * filler in place of both Unknown0 and the trailing block.
 */
namespace Selratia.Services.ImportExport.Largo;

using System.IO;
using Selratia.Services.Serialization;

public class LargoLrcHeader {
	/// <summary>
	/// Always 2 bytes
	/// </summary>
	public short CatalogAmount { get; set; }

	public string Unknown0 { get; set; }

	public LargoLrcHeader Read(Stream inStream) {
		var reader = new BinaryReader(inStream);
		CatalogAmount = reader.ReadInt16();
		Unknown0 = reader.ReadInt16().ToString();
		reader.ReadBytes(28);
		return this;
	}

	public void Write(Stream inStream) {
		var writer = new BinaryWriter(inStream);
		writer.Write(CatalogAmount);
		writer.WriteStringTrimmed(string.Empty, 2, '\0');
		writer.WriteStringTrimmed(string.Empty, 28, '\0');
	}
}
