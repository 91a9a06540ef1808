/*
 * Maps a device name string to an InstrumentType and caches successful matches by name. Extract
 * returns UNKNOWN for blank names. Otherwise it tries three ways in turn: a known instrument id
 * contained in the name, then a Selvera International id containing the name, then the instrument
 * type service's closest match.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using System.Collections.Concurrent;

namespace Selratia.Services.ImportExport.Qtx;

public class QtxInstrumentTypeExtractor
{
    private readonly IInstrumentTypeService instrumentTypeService;
    /// <summary>
    /// Keys are the raw device names with the default case-sensitive comparer. Only the two
    /// matching passes fill the cache; service fallback results are not cached, so unmatched names
    /// query the service on every call.
    /// </summary>
    private readonly ConcurrentDictionary<String, InstrumentType> Cache;

    public QtxInstrumentTypeExtractor(IInstrumentTypeService instrumentTypeService)
    {
        this.instrumentTypeService = instrumentTypeService;
        Cache = new ConcurrentDictionary<string, InstrumentType>();
    }

    public void Extract(string deviceName, string manufacturer, out InstrumentType instrumentType)
    {
        instrumentType = InstrumentType.UNKNOWN;

        if (string.IsNullOrWhiteSpace(deviceName))
        {
            return;
        }

        instrumentType = TryGetInstrumentType(deviceName, manufacturer ?? "");
    }

    private InstrumentType TryGetInstrumentType(string deviceName, string manufacturer)
    {
        /* Was already deciphered */
        if (Cache.TryGetValue(deviceName, out var lastKnownGood))
        {
            return lastKnownGood;
        }

        foreach (var instrument in InstrumentType.GetAll)
        {
            // This is a case-insensitive search, and the first instrument in GetAll order whose id
            // appears in the name wins.
            if (deviceName.IndexOf(instrument.InstrumentId, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                Cache.TryAdd(deviceName, instrument);
                return instrument;
            }
        }

        // Second pass, for Selvera instruments only: the instrument id contains the device name,
        // so short names such as a model number can match.
        foreach (var instrument in InstrumentType.GetAll.Where(i => i.InstrumentSupplier == "Selvera International"))
        {
            if (instrument.InstrumentId.IndexOf(deviceName, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                Cache.TryAdd(deviceName, instrument);
                return instrument;
            }
        }

        // A null result from the service becomes UNKNOWN. With an empty manufacturer, the query
        // string starts with a space.
        return instrumentTypeService.GetClosestInstrumentType($"{manufacturer} {deviceName}", 2) ?? InstrumentType.UNKNOWN;
    }
}
