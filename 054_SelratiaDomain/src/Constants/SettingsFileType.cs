/*
 * Holds a settings file path that must not be blank. Null throws ArgumentNullException, empty or
 * whitespace throws ArgumentException, and ToString returns the path unchanged.
 */
using System;

namespace Selratia.Domain.Constants;

public class SettingsFileType
{
    public SettingsFileType(string fullFilePath)
    {
        ArgumentNullException.ThrowIfNull(fullFilePath);
        if (string.IsNullOrWhiteSpace(fullFilePath))
        {
            throw new ArgumentException($"Path cannot be empty but was '{fullFilePath}'");
        }

        FullFilePath = fullFilePath;
    }

    public string FullFilePath { get; }

    public override string ToString()
    {
        return FullFilePath;
    }
}
