/*
 * Builds the clipboard string for a colorant set by finding its row in the persistence manager's
 * cached list and passing that row, with a fixed key, to ColorantSetCopy.
 */
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.BusinessLayer;
using System;
using System.Linq;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class ColorantSetDsExportToClipboard : IColorantSetDsExportToClipboard
{
    private readonly ColorantSetCopy colorantSetCopy;

    public ColorantSetDsExportToClipboard(ColorantSetCopy colorantSetCopy)
    {
        this.colorantSetCopy = colorantSetCopy;
    }

    public string CopyToClipboard(Guid oid, OverrideFatalError errorHandler)
    {
        // FirstOrDefault gives null for an unknown OID, and ColorantSetCopy then reports the
        // failure through errorHandler.
        Biz.Datasets.ColorantSetListDS.ColorantSetRow colSetRow = SelratiaPersistenceManager.Instance.GetColorantSetListDS().ColorantSet
            .FirstOrDefault(colorantSet => colorantSet.ColorantSet_OID == oid);
        // This key becomes the first pipe-separated field of the result.
        const string key = "{6103B530-6D34-45B8-BAAC-587F53CE30CB}";
        return colorantSetCopy.ExecuteString(key, colSetRow, errorHandler);
    }
}
