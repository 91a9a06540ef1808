/*
 * Writes each spectrum value as an Int16 scaled by 10000, the inverse of LargoReader.ReadSpectrum.
 * The cast truncates, so 0.45237 is written as 4523.
 */
using System.IO;

namespace Selratia.Services.ImportExport.Largo;

public class LargoWriter
{
    protected static void WriteSpectrum(double[] spectrum, BinaryWriter binaryWriter)
    {
        foreach (var floatValue in spectrum)
        {
            short colorValueAsShort = (short) (floatValue * 10000d);

            // Scaling
            binaryWriter.Write(colorValueAsShort);
        }
    }
}
