/*
 * Holds flat tolerance settings: counts, an index, a title, a selection flag, one X and one Y
 * double, a wavelength and an observer; the counts size no stored collection here.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxCmCs
{
    public int CmCs { get; set; }
    public int CountOptionalTolerance { get; set; }
    public int OptionalTolerance { get; set; }
    public int OptionalToleranceMappingIndexNumber { get; set; }
    public string OptionalToleranceTitle { get; set; }
    public bool FlagForSelectedTolerance { get; set; }
    public int CountForPolygonalToleranceStruct { get; set; }
    public double XValuesInPolygonalStruct { get; set; }
    public double YValueInPolygonalStruct { get; set; }
    public int Wavelength { get; set; }
    public int Observer { get; set; }
}
