/*
 * Reads the CxF3 core XSD embedded in this assembly and parses it again on every property access,
 * returning null if the resource is absent.
 */
using System.Xml.Schema;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.CxF.CxF3;

public static class CxFSchema
{
    /// <summary>Provides the schema used for the Color Exchange Format 3</summary>
    public static XmlSchema? XmlSchema
    {
        get
        {
            // The resource name is this class's namespace plus the file name, so renaming either
            // one makes the lookup return null.
            var stream = typeof(CxFSchema).Assembly.GetManifestResourceStream(
                $"{typeof(CxFSchema).Namespace}.CxF3_Core.xsd"
            );
            if (stream == null)
            {
                return null;
            }

            using StreamReader file = new StreamReader(stream, System.Text.Encoding.UTF8);
            return XmlSchema.Read(file, ValidationCallback);
        }
    }

    private static void ValidationCallback(object? sender, ValidationEventArgs args)
    {
    }
}
