/*
 * Clones results for the clipboard. Each listed result is loaded into one shared ResultDS, and
 * CommandResultClone.CloneRecipes turns that dataset and the database info XML into the returned
 * string.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using Selratia.Biz.Datasets;
    using Selratia.DataLayer;
    using Selratia.Library.Backend.Abstractions.Interfaces;

    public class ResultDsClone : IResultDsClone
    {
        public string CloneResults(
            System.Collections.Generic.List<Guid> resultOids,
            string clipboardKey,
            OverrideFatalError resultCopyErrorHandler)
        {
            var resultDs = new ResultDS();
            foreach (var resultOid in resultOids)
            {
                // A new data object is opened and disposed for each OID, and all of them fill the
                // same dataset.
                using (ResultDO resultDo = new ResultDO())
                {
                    resultDo.GetResult(resultDs, resultOid);
                }
            }
            var ds = CommandBase.CreateDatabaseInfoDs();
            string xml = ds.GetXml();
            return CommandResultClone.CloneRecipes(resultDs, resultCopyErrorHandler, clipboardKey, xml);
        }
    }
}
