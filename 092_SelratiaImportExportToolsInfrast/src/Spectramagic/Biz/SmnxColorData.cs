/*
 * Holds a count with an array of values and up to three XYZ sets, each with a presence flag, a
 * number, an illuminant id and an observer. Nothing links RefCount to the array length or a Has
 * flag to its XYZ being set, and the XYZ sets and the array start null.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxColorData
{
    public int RefCount { get; set; }
    public double[] RefTraValues { get; set; }
    public bool HasPrimaryXyz { get; set; }
    public SmnxXyz PrimaryXyz { get; set; }
    public int PrimaryXyzExistenceNumber { get; set; }
    public int PrimaryIlluminantId { get; set; }
    public int PrimaryObserverOfXyz { get; set; }
    public bool HasSecondaryXyz { get; set; }
    public SmnxXyz SecondaryXyz { get; set; }
    public int SecondaryXyzExistenceNumber { get; set; }
    public int SecondaryIlluminantId { get; set; }
    public int SecondaryObserverOfXyz { get; set; }
    public bool HasTertiaryXyz { get; set; }
    public SmnxXyz TertiaryXyz { get; set; }
    public int TertiaryXyzExistenceNumber { get; set; }
    public int TertiaryIlluminantId { get; set; }
    public int TertiaryObserverOfXyz { get; set; }
}
