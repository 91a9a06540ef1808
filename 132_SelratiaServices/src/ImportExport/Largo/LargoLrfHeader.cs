/*
 * Holds the recipe file header that LargoLrfReader.ReadHeader fills field by field, and the size
 * constants fix how many bytes each raw block takes. The constructor allocates those blocks at
 * their sizes, so a freshly built header has buffers of the expected widths. CreateDefaultHeader
 * supplies preset values for a new file.
 */
namespace Selratia.Services.ImportExport.Largo;

using System;

public class LargoLrfHeader {
	public const int Unknown0Size = 4;
	public const int Unknown1Size = 8;
	public const int Unknown2Size = 8;
	public const int Unknown6Size = 186;

	public Int32 UnknownAmount { get; set; }
	public String FileDescription { get; set; }
	public Byte[] Unknown0 { get; set; }

	public Byte[] Unknown1 { get; set; }
	public String Version { get; set; }
	public Byte Unknown5 { get; set; }
	public Byte[] Unknown2 { get; set; }

	public DateTime Date { get; set; }

	public Int32 RecipeAmount { get; set; }
	public Int32 Unknown3 { get; set; }
	public String Unknown4 { get; set; }

	public Byte[] Unknown6 { get; set; }

	public LargoLrfHeader() {
		Unknown0 = new byte[Unknown0Size];
		Unknown1 = new byte[Unknown1Size];
		Unknown2 = new byte[Unknown2Size];
		Unknown6 = new byte[Unknown6Size];
	}

	/// <summary>
	/// FileDescription stays null and UnknownAmount and RecipeAmount stay 0, so callers must set
	/// them. Date takes the local time at creation.
	/// </summary>
	public static LargoLrfHeader CreateDefaultHeader() {
		var header = new LargoLrfHeader();

		header.Unknown0 = new Byte[] { 0x00, 0x00, 0xFF, 0xFF };
		header.Unknown1 = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		header.Version = "3.10";
		header.Unknown5 = 0x00;
		header.Unknown2 = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		header.Date = DateTime.Now;
		header.Unknown3 = 0x00000000;
		header.Unknown4 = "False";
		header.Unknown6 = new Byte[Unknown6Size];

		return header;
	}
}
