/*
 * Writes a schema file embedded in this assembly to disk, with one method per schema file type.
 */
using System.IO;
using System.Reflection;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;

public static class MelvatiaFileGenerator
{
    /// <summary>
    /// The resource name is this class's namespace plus ".schema.mdbunv". If no such resource
    /// exists, a GeneralExportException is thrown before any file is touched; otherwise File.Create
    /// replaces any file at path with the resource bytes.
    /// </summary>
    public static void CopyMdbunvRecipesSchema(string path)
    {
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(MelvatiaFileGenerator).Namespace + ".schema.mdbunv");
        if (stream == null)
        {
            throw new GeneralExportException(LiteralsResx.CopyMdbunvFailed);
        }

        using var fileStream = File.Create(path);
        stream.CopyTo(fileStream);
    }

    public static void CopyMdbfdtPaletteSchema(string path)
    {
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(MelvatiaFileGenerator).Namespace + ".schema.mdbfdt");
        if (stream == null)
        {
            throw new GeneralExportException(LiteralsResx.CopyMdbfdtFailed);
        }

        using var fileStream = File.Create(path);
        stream.CopyTo(fileStream);
    }
}
