/*
 * Maps a folder type to a fixed command key string; only the types listed in the switch are
 * supported for copying.
 */
using System;

namespace Selratia.Domain.Constants;

/// <summary>
/// Static class that provides mapping between folder types and their corresponding command key strings.
/// </summary>
public static class FolderTypeCommandMap
{
    /// <summary>
    /// Gets the command key string for a given folder type.
    /// </summary>
    /// <param name="folderType">The folder type.</param>
    /// <returns>The command key string.</returns>
    /// <exception cref="ArgumentException">Thrown when the folder type is not supported for copying.</exception>
    public static string GetKeyString(FolderType folderType)
    {
        // The explicit int cast goes through FolderType's implicit conversion, so a null argument
        // throws NullReferenceException, and the case labels compile because the ids are const.
        // Calibration and CalibrationBacking share one key. Any other type throws
        // ArgumentException whose text uses ToString; for example, Brand gives "FolderType BrandId
        // is not supported for copying".
        return (int)folderType switch
        {
            FolderType.BackingId => "{87673B62-BEAF-4D48-9F3F-222CBAA27C5E}",
            FolderType.CalibrationId => "{34D01C60-5339-4F58-9908-8CF40D83146C}",
            FolderType.CalibrationBackingId => "{34D01C60-5339-4F58-9908-8CF40D83146C}",
            FolderType.CatalogId => "{412E06DC-B54E-4087-A263-C5220564329F}",
            FolderType.StandardId => "{369615C5-7454-44a8-A539-D42FE76261DA}",
            FolderType.StandardTemplateId => "{4E94D1E7-677C-415E-8BD5-D1D12FD9B652}",
            FolderType.ReportTemplateId => "{F7319112-3AF3-40AA-B357-E50F01DD8B92}",
            FolderType.TemplateId => "{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}",
            FolderType.ResultId => "{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}",
            FolderType.CanId => "{1E9C7A30-2C67-42A9-8C40-BABEFDA2CC9B}",
            FolderType.QcJobFolderId => "{7229F511-33E7-4DAC-963A-73F9FF61FEB9}",
            _ => throw new ArgumentException($"FolderType {folderType} is not supported for copying"),
        };
    }
}
