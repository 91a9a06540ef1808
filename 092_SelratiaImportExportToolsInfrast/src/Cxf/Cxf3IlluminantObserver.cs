/*
 * Turns an optional CxF3 tristimulus spec into one of the combined illuminant-and-observer values
 * used for import and export.
 */
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Dtos;

namespace Selratia.ImportExportTools.Infrastructure.Cxf;

public class Cxf3IlluminantObserver
{
    public static ImportExportIlluminantObserver Get(TristimulusSpec? tristimulusSpec)
    {
        // True only for a 2-degree observer. A null spec, a missing observer or any other observer
        // value gives false, which selects the 10-degree variant below.
        var observer = tristimulusSpec?.Observer?.Value == EObserverType.Item2_Degree;
        // When the spec is null or its item is not an Illuminant, D50 with the 2-degree observer
        // is returned whatever observer was read above.
        if (tristimulusSpec?.Item is not Illuminant illuminant)
            return ImportExportIlluminantObserver.D50Two;

        // Example: D65 with a 10-degree observer sets observer to false and yields D65Ten. An
        // illuminant not listed falls back to D65 but keeps the observer choice.
        return illuminant.Value switch
        {
            EIlluminantType.E => observer ? ImportExportIlluminantObserver.ETwo : ImportExportIlluminantObserver.ETen,
            EIlluminantType.A => observer ? ImportExportIlluminantObserver.ATwo : ImportExportIlluminantObserver.ATen,
            EIlluminantType.DE5000 => observer ? ImportExportIlluminantObserver.DE5000Two : ImportExportIlluminantObserver.DE5000Ten,
            EIlluminantType.C => observer ? ImportExportIlluminantObserver.CTwo : ImportExportIlluminantObserver.CTen,
            EIlluminantType.F2 => observer ? ImportExportIlluminantObserver.F2Two : ImportExportIlluminantObserver.F2Ten,
            EIlluminantType.F7 => observer ? ImportExportIlluminantObserver.F7Two : ImportExportIlluminantObserver.F7Ten,
            EIlluminantType.F11 => observer ? ImportExportIlluminantObserver.F11Two : ImportExportIlluminantObserver.F11Ten,
            EIlluminantType.D50 => observer ? ImportExportIlluminantObserver.D50Two : ImportExportIlluminantObserver.D50Ten,
            EIlluminantType.D65 => observer ? ImportExportIlluminantObserver.D65Two : ImportExportIlluminantObserver.D65Ten,
            EIlluminantType.D75 => observer ? ImportExportIlluminantObserver.D75Two : ImportExportIlluminantObserver.D75Ten,
            _ => observer ? ImportExportIlluminantObserver.D65Two : ImportExportIlluminantObserver.D65Ten
        };
    }
}
