/*
 * Reads a translated copy of an embedded resource from the assembly's satellite assembly for a
 * locale. It falls back to the stream from the accessor.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using RamphastosLogging = ObriLin.Core.Logging.RamphastosLogging;
using System.Globalization;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Localization;

class SatelliteAssemblyReader
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosResourceGetter));

    public static Stream ReadTranslatedResource(Assembly assembly, string file, string originalFile, string locale, Func<Stream> streamAccessor)
    {
        // An exception from this culture lookup is outside the try and reaches the caller.
        CultureInfo translatedLocale = CultureInfo.GetCultureInfo(locale);
        try
        {
            // GetManifestResourceStream returns null without throwing when the satellite exists
            // but lacks the file, and then the accessor's stream is used.
            return assembly.GetSatelliteAssembly(translatedLocale).GetManifestResourceStream(file) ?? streamAccessor.Invoke();
        }
        catch (Exception e)
        {
            // Any failure here, including a missing satellite assembly, is logged and answered
            // with the untranslated stream.
            Logger.Error("Error while loading satellite assembly or resource in satellite assembly", e);
            return streamAccessor.Invoke();
        }
    }
}
