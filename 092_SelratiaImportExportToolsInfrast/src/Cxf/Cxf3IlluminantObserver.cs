using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Dtos;

namespace Selratia.ImportExportTools.Infrastructure.Cxf;

public class Cxf3IlluminantObserver
{
    public static ImportExportIlluminantObserver Get(TristimulusSpec? tristimulusSpec)
    {
        // Only an explicit 2-degree observer selects the _2 values; a missing spec, missing
        // observer or any other observer value falls to the 10-degree variant.
        var observer = tristimulusSpec?.Observer?.Value == EObserverType.DEG2;
        // A spec with no illuminant item defaults to D50 with 2 degrees, regardless of the
        // observer read above.
        if (tristimulusSpec?.Item is not Illuminant illuminant)
            return ImportExportIlluminantObserver.D50_2;

        return illuminant.Value switch
        {
            EIlluminantType.E => observer ? ImportExportIlluminantObserver.E_2 : ImportExportIlluminantObserver.E_10,
            EIlluminantType.A => observer ? ImportExportIlluminantObserver.A_2 : ImportExportIlluminantObserver.A_10,
            EIlluminantType.DE5000 => observer ? ImportExportIlluminantObserver.DE5000_2 : ImportExportIlluminantObserver.DE5000_10,
            EIlluminantType.C => observer ? ImportExportIlluminantObserver.C_2 : ImportExportIlluminantObserver.C_10,
            EIlluminantType.F2 => observer ? ImportExportIlluminantObserver.F2_2 : ImportExportIlluminantObserver.F2_10,
            EIlluminantType.F7 => observer ? ImportExportIlluminantObserver.F7_2 : ImportExportIlluminantObserver.F7_10,
            EIlluminantType.F11 => observer ? ImportExportIlluminantObserver.F11_2 : ImportExportIlluminantObserver.F11_10,
            EIlluminantType.D50 => observer ? ImportExportIlluminantObserver.D50_2 : ImportExportIlluminantObserver.D50_10,
            EIlluminantType.D65 => observer ? ImportExportIlluminantObserver.D65_2 : ImportExportIlluminantObserver.D65_10,
            EIlluminantType.D75 => observer ? ImportExportIlluminantObserver.D75_2 : ImportExportIlluminantObserver.D75_10,
            _ => observer ? ImportExportIlluminantObserver.D65_2 : ImportExportIlluminantObserver.D65_10
        };
    }
}
