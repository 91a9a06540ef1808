/*
 * Declares a MemoryStream cache keyed by settings file type, with a separate SaveCache call for
 * the cache as a whole.
 */
using Selratia.Domain.Constants;
using System.IO;

namespace Selratia.Domain.Interfaces.Services;

public interface ISettingsFileAccessor
{
    MemoryStream ReadFromCache(SettingsFileType fileType);
    
    void SaveToCache(SettingsFileType fileType, MemoryStream memoryStream);

    void SaveCache();
}
