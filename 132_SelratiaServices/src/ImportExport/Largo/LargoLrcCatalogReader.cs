/*
 * Reads catalog records from the stream's current position until PeekChar returns -1, and returns
 * them in stream order. Any header must already have been consumed. Each record is three
 * ReadStringTrimmed fields of width 8, 20 and 4, the layout that LargoLrcCatalogWriter emits.
 */
namespace Selratia.Services.ImportExport.Largo;

using System.Collections.Generic;
using System.IO;
using Domain.ImportExport.Largo;
using Selratia.Services.Serialization;

public class LargoLrcCatalogReader {
	public List<LargoLrcCatalog> Read(Stream inStream) {
		List<LargoLrcCatalog> largoLrcCatalogs = new List<LargoLrcCatalog>();

		var reader = new BinaryReader(inStream);
		LargoLrcCatalog nextCatalogEntry;
		while ((nextCatalogEntry = ReadNextCatalogEntry(reader)) != null) {
			largoLrcCatalogs.Add(nextCatalogEntry);
		}

		return largoLrcCatalogs;
	}

	static LargoLrcCatalog ReadNextCatalogEntry(BinaryReader r) {
		if (r.PeekChar() == -1) return null;

		LargoLrcCatalog recipe = new LargoLrcCatalog();
		recipe.Unknown1 = r.ReadStringTrimmed(8);
		recipe.CatalogName = r.ReadStringTrimmed(20);
		recipe.Unknown2 = r.ReadStringTrimmed(4);
		return recipe;
	}
}
