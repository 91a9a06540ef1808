/*
 * Reads a whole stream as text and hands it to the colorant set paste command, together with the
 * target folder and the duplicate and error delegates.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Framework;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class ColorantSetDsImportFromStream : IColorantSetDsImportFromStream
{
    private readonly IColorantSetDsPaste colorantSetDsPaste;

    public ColorantSetDsImportFromStream(IColorantSetDsPaste colorantSetDsPaste)
    {
        this.colorantSetDsPaste = colorantSetDsPaste;
    }

    public async Task ImportFromStreamAsync(Guid folderOid, Stream stream,
        OverrideYesAllYesNoQuestion duplicatePasteHandler, OverrideFatalError errorHandler)
    {
        Selratia.Framework.Architecture.Check.ArgumentNullCheck(stream, "stream", "ImportFromStreamAsync");
        // Disposing the StreamReader also disposes the stream it wraps, so the caller's stream is
        // closed once the paste returns.
        using (StreamReader reader = new StreamReader(stream))
        {
            string xmlString = await reader.ReadToEndAsync().ConfigureAwait(false);
            // The paste's boolean result is discarded. Duplicate questions and errors are reported
            // only through the passed delegates.
            colorantSetDsPaste.Paste(xmlString, folderOid, duplicatePasteHandler, errorHandler);
        }
    }
}
