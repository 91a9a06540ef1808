/*
 * Builds clipboard text for a set of cans without needing a grid. It loads each can's data into
 * one shared TintingDS, then passes that data set and the database info XML to the static
 * CommandCanClone.ExecuteString.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CanDsExportToClipboard : ICanDsExportToClipboard
    {
        public string Clone(List<Guid> oids, OverrideFatalError errorHandler)
        {
            var tintingDs = new TintingDS();

            using (var tintingDo = new TintingDO())
            {
                foreach (var oid in oids)
                {
                    tintingDo.GetCanDataByOid(tintingDs, oid);
                }
            }
            
            var dbInfoXml = ((DataSet)CommandBase.CreateDatabaseInfoDs()).GetXml();
            // The literal class name "CommandCanClone" becomes the key, so the text starts with
            // that name, followed by '|' and the data segments.
            return CommandCanClone.ExecuteString(nameof(CommandCanClone), dbInfoXml, tintingDs, errorHandler);
        }
    }
}
