/*
 * Separate capability interfaces for colorant sets: delete, copy to a clipboard string, export to
 * a stream, import from a stream and paste from an XML string. Each takes callbacks for
 * confirmations and errors, so question and error handling stays with the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Library.Backend.Abstractions.Interfaces;

public interface IColorantSetDsDelete
{
    bool DeleteColorantSetDs(List<Guid> oids, OverrideYesAllYesNoQuestion deleteColorantSetConfirmationHandler, OverrideFatalError deleteErrorHandler);
}

public interface IColorantSetDsExportToClipboard
{
    string? CopyToClipboard(Guid oid, OverrideFatalError errorHandler);
}

public interface IColorantSetDsExportToStream
{
    /// <summary>
    /// Async and cancellable; the nullable result allows for producing no output.
    /// </summary>
    Task<OutputInfo?> ExportToStreamAsync(Guid oid, OverrideFatalError onColorantSetExportError, CancellationToken cancellationToken);
}

public interface IColorantSetDsImportFromStream
{
    /// <summary>
    /// Async but takes no cancellation token, so a started import cannot be cancelled through this
    /// call.
    /// </summary>
    Task ImportFromStreamAsync(Guid folderOid, Stream stream, OverrideYesAllYesNoQuestion duplicatePasteHandler, OverrideFatalError errorHandler);
}

public interface IColorantSetDsPaste
{
    bool Paste(string colorantSetXmlString, Guid targetFolderOid, OverrideYesAllYesNoQuestion duplicatePasteHandler, OverrideFatalError errorHandler);
}
