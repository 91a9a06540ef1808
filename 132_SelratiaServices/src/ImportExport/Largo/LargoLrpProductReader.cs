/*
 * Reads an LRP product list as back-to-back fixed-layout records until the stream has nothing
 * left. Read calls ReadNextProductEntry in a loop and collects each record. Reading stops when
 * PeekChar reports no more data. A record cut short makes a read throw EndOfStreamException.
 */
namespace Selratia.Services.ImportExport.Largo;

using System.Globalization;

using Selratia.Domain.ImportExport.Largo;
using Selratia.Services.Serialization;

public class LargoLrpProductReader {
    public IList<LargoLrpProduct> Read(Stream inStream) {
        IList<LargoLrpProduct> products = new List<LargoLrpProduct>();
        BinaryReader binaryReader = new BinaryReader(inStream);
        LargoLrpProduct? entry;
        while ((entry = ReadNextProductEntry(binaryReader)) != null) {
            products.Add(entry);
        }

        return products;
    }

    private static LargoLrpProduct? ReadNextProductEntry(BinaryReader binaryReader) {
        // PeekChar returns -1 at the end of the stream without moving the position, so the next
        // record starts where the last one ended.
        if (binaryReader.PeekChar() == -1) {
            return null;
        }

        LargoLrpProduct entry = new LargoLrpProduct();
        entry.Unknown1 = binaryReader.ReadStringTrimmed(10);
        entry.ProductName = binaryReader.ReadStringTrimmed(20);
        entry.Id = binaryReader.ReadInt16();
        entry.Unknown2 = binaryReader.ReadInt16();
        entry.NumberOfBases = binaryReader.ReadInt16();
        entry.NumberOfCans = binaryReader.ReadInt16();
        entry.CanSizesNominal = new List<float>();
        entry.CanSizesNominal.Add(binaryReader.ReadSingle());
        entry.CanSizesNominal.Add(binaryReader.ReadSingle());
        entry.CanSizesNominal.Add(binaryReader.ReadSingle());
        entry.CanSizesNominal.Add(binaryReader.ReadSingle());
        entry.CanSizesNominal.Add(binaryReader.ReadSingle());
        entry.Unknown3 = binaryReader.ReadSingle().ToString(CultureInfo.InvariantCulture);
        // Ten base names of 10 characters each follow the five nominal can sizes.
        for (int i = 0; i < 10; i++) {
            string base_ = binaryReader.ReadStringTrimmed(10);
            entry.Bases.Add(base_);
        }

        // Five rows of ten 16-bit flags, matching the counts of nominal can sizes and bases read
        // above. A value of -1 sets a flag, and any other value leaves it false.
        entry.BaseCanMapping = new List<bool[]>();
        for (int row = 0; row < 5; row++) {
            bool[] canMapping = new bool[10];
            for (int column = 0; column < 10; column++) {
                if (binaryReader.ReadInt16() == -1) {
                    canMapping[column] = true;
                }
            }

            entry.BaseCanMapping.Add(canMapping);
        }

        // Runs of unnamed values are kept as text, with ", " after every value.
        for (int i = 0; i < 40; i++) {
            entry.Unknown4 += binaryReader.ReadSingle() + ", ";
        }

        entry.CanSizesPrefilled = new List<float>();
        for (int i = 0; i < 10; i++) {
            float canSize = binaryReader.ReadSingle();
            entry.CanSizesPrefilled.Add(canSize);
        }

        entry.Database = binaryReader.ReadStringTrimmed(8);
        for (int i = 0; i < 16; i++) {
            entry.Unknown5 += binaryReader.ReadInt16() + ", ";
        }

        entry.AliasIdForProductRecipeMapping += binaryReader.ReadInt16();
        for (int i = 0; i < 4; i++) {
            entry.Unknown6 += binaryReader.ReadInt16() + ", ";
        }

        return entry;
    }
}
