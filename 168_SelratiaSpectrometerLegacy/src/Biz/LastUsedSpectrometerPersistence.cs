/*
 * Stores the last selected instrument type as JSON in a config file and reads it back, giving null
 * when the file is missing, blank, old XML, unreadable or has no instrument type.
 */
using System;
using System.IO;
using System.Text.Json;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Spectrometer.Legacy.Model;

namespace Selratia.Spectrometer.Legacy.Biz;

public static class LastUsedSpectrometerPersistence
{
    private static readonly string SpectroTypeFile = ColibriPaths.Instance.ConfigurationPath + @"\InstrumentType.config";

    public static void Save(InstrumentTypeDto instrumentTypeDto)
    {
        var json = JsonSerializer.Serialize(instrumentTypeDto);
        File.WriteAllText(SpectroTypeFile, json);
        ServiceLocator.ObjectFactory.Create<IFileService>().GiveFullPermissionToEverybody(SpectroTypeFile);
    }

    public static InstrumentTypeDto Load()
    {
        // Callers such as LoadCurrentDriver take null as no saved choice and fall back to the
        // Simulator.
        if (!File.Exists(SpectroTypeFile))
            return null!;
        try
        {
            var json = File.ReadAllText(SpectroTypeFile);

            // Defensive: ignore empty or legacy XML
            if (string.IsNullOrWhiteSpace(json) || json.StartsWith("<?xml"))
                return null!;

            var dto = JsonSerializer.Deserialize<InstrumentTypeDto>(json);

            // JSON text "null" deserializes to null, so this access throws and the catch returns
            // null.
            if (string.IsNullOrWhiteSpace(dto.InstrumentType))
                return null!;

            return dto;
        }
        catch (Exception)
        {
            return null!;
        }
    }
}
