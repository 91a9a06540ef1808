using System.Drawing;
using System.Drawing.Imaging;

namespace C5.Utils;

/// <summary>
/// Colour table with hashed lookup: entryIndex maps a bucket to its first entry, entryLinkIndex
/// chains entries in the same bucket, entryRGBValues holds the colours. Entry numbers follow
/// insertion order and are the palette indices.
/// </summary>
internal class IndexedPalette
{
    private int count;
    private readonly short[] entryIndex = new short[4096];
    private readonly short[] entryLinkIndex = new short[257];
    private readonly int[] entryRGBValues = new int[257];

    public IndexedPalette()
    {
        // To reduce the cost of boundary tests the primary index (entryIndex) must have a length that is a power of 2. 
        // The implemented size is 4096, i.e. 2^12, which is much larger than needed for most applications (maximally 4 bits in each color channel).
        // An even larger primary index could be used if speed was important.
        // To avoid a large primary index while still allowing very long link chains a simple form of alternative tables could be implemented.

        for (var i = 0; i < entryIndex.Length; i++)
        {
            entryIndex[i] = -1;
        }

        for (var i = 0; i < entryLinkIndex.Length; i++)
        {
            entryLinkIndex[i] = -1;
        }
    }

    private static int GetHashCode(int rgbValue)
    {
        // Uses the top 4 bits of each channel of 0xRRGGBB, giving 0..4095. Example: 0xFF8040 gives
        // 0x40 + 0xF08 = 0xF48 (3912). Colours differing only in the low bits share a bucket.
        return (rgbValue & 0xF0) + ((rgbValue & 0xF0F000) >> 12);
    }

    /// <summary>
    /// Add color to the palette.
    /// Colors already in the palette are not added again.
    /// The returned value is always valid regardless of whether the color needed to be added or not.
    /// </summary>        
    public short AddColor(int rgbValue)
    {
        var hashedIndex = GetHashCode(rgbValue);
        // -1 marks an empty bucket.
        var index = entryIndex[hashedIndex];

        if (index == -1)
        {
            entryIndex[hashedIndex] = (short)count;
            entryRGBValues[count] = rgbValue;
            entryLinkIndex[count] = -1; // End of chain in slave index
            index = (short)count;
            count++;
        }
        else if (entryRGBValues[index] != rgbValue)
        {
            // Walks the chain until the colour matches or the chain ends.
            while (entryRGBValues[index] != rgbValue && entryLinkIndex[index] != -1)
            {
                index = entryLinkIndex[index];
            }

            if (entryRGBValues[index] != rgbValue)
            {
                // A new colour is appended at the tail of the bucket's chain.
                entryLinkIndex[index] = (short)count; // Continue chain in slave index
                entryRGBValues[count] = rgbValue;
                entryLinkIndex[count] = -1; // End of chain in slave index
                index = (short)count;
                count++;
            }
        }

        // Position in entryRGBValues, i.e. the index SetPaletteTo writes this colour to.
        return index;
    }

    /// <summary>
    /// The number of colors in the palette
    /// </summary>
    public int NumberOfColors
    {
        get
        {
            return count;
        }
    }

    /// <summary>
    /// The palette is copied to the bitmap.
    /// Note: this is relatively expensive so it should only be done once when the palette is finalized.
    /// </summary>
    public void SetPaletteTo(Bitmap bitmap)
    {
        var bitmapPalette = bitmap.Palette;
        var bitmapPaletteEntries = bitmapPalette.Entries;

        // Only the first count entries are written; the rest keep the bitmap's existing values.
        for (var i = 0; i < count; i++)
        {
            // Adding 0xff000000 makes each entry fully opaque.
            var color = Color.FromArgb((int)(0xff000000 + entryRGBValues[i]));
            bitmapPaletteEntries[i] = color;
        }

        // Bitmap.Palette returns a copy, so the edited palette must be assigned back to take
        // effect.
        bitmap.Palette = bitmapPalette;
    }
}
