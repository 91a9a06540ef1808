/*
 * Immutable SMNX import options, set once through the primary constructor and exposed as get-only
 * properties.
 */
using Selratia.Domain.Constants;
using System.Globalization;

namespace Selratia.Services.ImportExport.Spectramagic;

public class SmnxImportSettings(
        bool save,
        bool importCustomProperties,
        StdIlluminant user1Illuminant,
        StdIlluminant user2Illuminant,
        StdIlluminant user3Illuminant,
        CultureInfo cultureInfoToUse)
{
    public bool Save { get; } = save;

    public bool ImportCustomProperties { get; } = importCustomProperties;

    public StdIlluminant User1Illuminant { get; } = user1Illuminant;

    public StdIlluminant User2Illuminant { get; } = user2Illuminant;

    public StdIlluminant User3Illuminant { get; } = user3Illuminant;

    /// <summary>
    /// The culture to apply when reading the SMNX data.
    /// </summary>
    public CultureInfo CultureInfoToUse { get; } = cultureInfoToUse;
}
