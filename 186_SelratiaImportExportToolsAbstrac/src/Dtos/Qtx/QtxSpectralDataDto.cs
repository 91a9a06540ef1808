/*
 * Holds spectral samples with a start and a step width; Length always follows the array.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx;

public record QtxSpectralDataDto
{
    public int Start { get; set; }
    public int Width { get; set; }
    public int Length => SpectralValues.Length;
    public double[] SpectralValues { get; set; } = [];
}
