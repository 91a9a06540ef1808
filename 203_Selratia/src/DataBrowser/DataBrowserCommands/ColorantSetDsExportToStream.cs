/*
 * Wraps a colorant set's clipboard string in a UTF-8 memory stream and pairs it with the set's
 * name and the ".ccst" extension for output. The name comes from a repository query filtered by
 * the set's OID.
 */
using Selratia.Library.Backend.Abstractions.Interfaces;
using System.IO;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class ColorantSetDsExportToStream : IColorantSetDsExportToStream
{
    private readonly IColorantSetDsExportToClipboard colorantSetDsExportToClipboard;
    private readonly IColorantSetRepository colorantSetRepository;

    public ColorantSetDsExportToStream(IColorantSetDsExportToClipboard colorantSetDsExportToClipboard,
        IColorantSetRepository colorantSetRepository)
    {
        this.colorantSetDsExportToClipboard = colorantSetDsExportToClipboard;
        this.colorantSetRepository = colorantSetRepository;
    }

    public async Task<OutputInfo> ExportToStreamAsync(Guid oid, OverrideFatalError onColorantSetExportError,
        CancellationToken ct)
    {
        ColorantSetFilterSet colorantSetFilterSet = new ColorantSetFilterSet(oid);
        colorantSetFilterSet.ForNavigation = true;
        // The query is started here but awaited only after CopyToClipboard has run, so the lookup
        // overlaps with building the string.
        Task<System.Collections.Generic.IList<ColorantSet>> colorantSetTask =
            colorantSetRepository.GetByFilterAsync(colorantSetFilterSet, ct);
        
        string s = colorantSetDsExportToClipboard.CopyToClipboard(oid, onColorantSetExportError);
        Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(s));
        // If the query returns no set, the name is empty. If the copy failed and returned "", the
        // stream holds zero bytes.
        return new OutputInfo((await colorantSetTask.ConfigureAwait(false)).FirstOrDefault()?.Name ?? "", ".ccst",
            stream);
    }
}
