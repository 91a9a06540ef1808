/*
 * Builds the clipboard text for a list of results. It collects them into an ExportResult, then
 * formats that with the default copy format, a fixed key and the database info XML.
 */
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.Collections.Generic;
    using Selratia.BusinessObject.Export;
    using Selratia.Domain.Constants;
    using Selratia.Library.Backend.Abstractions.Interfaces;

    public class RecipeDsExportToClipboard : IRecipeDsExportToClipboard
    {
        public string GetCopyString(List<Guid> oids, OverrideErrorOrWarning noPermission)
        {
            var exportResult = new ExportResult();

            foreach (var resultOid in oids)
            {
                // Every OID in the list, duplicates included, is looked up and its result is
                // passed to AddResult as returned.
                IResult result = ColibriBusinessObjectFactory.GetResultIfExists(resultOid);
                exportResult.AddResult(result, false);
            }

            var xml = CommandBase.CreateDatabaseInfoDs().GetXml();
            return ResultCopy.GetResultCopyString(exportResult, noPermission, "{886DC4E8-9544-4B77-82C3-345D4FF42988}",
                COPY_EXPORT_FORMAT.Default, xml, null, null, 1, 0d, 1d, 0d, 1d);
        }
    }
}
