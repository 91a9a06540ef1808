/*
 * Fills the settings-file accessor contract with members that all fail: every read, save and cache
 * flush throws InvalidOperationException.
 */
using System;
using System.IO;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Filesystem;

public class DummySettingsFileAccessor : ISettingsFileAccessor
{
    public MemoryStream ReadFromCache(SettingsFileType fileType)
    {
        return Throw();
    }

    public void SaveToCache(SettingsFileType fileType, MemoryStream memoryStream)
    {
        Throw();
    }

    public void SaveCache()
    {
        Throw();
    }

    /// <summary>
    /// Typed as MemoryStream so ReadFromCache can return its call, though it never actually
    /// returns.
    /// </summary>
    private static MemoryStream Throw()
    {
        throw new InvalidOperationException("wrong binding");
    }
}
