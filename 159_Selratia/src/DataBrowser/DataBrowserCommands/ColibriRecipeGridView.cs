/*
 * Adapts a list of recipe OIDs to the grid-view interface so that grid-based code can run without
 * a real grid. The constructor gathers the result for each OID into one ResultBO, and every row in
 * it counts as selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class ColibriRecipeGridView : IRecipeGridView
    {
        public readonly ResultBO RecipeBo;

        /// <summary>
        /// Returns 0 to Count-1, so with three results the selection is {0, 1, 2}.
        /// </summary>
        public int[] GetSelectedRows() => Enumerable.Range(0, RecipeBo.Result.Count).ToArray();

        public ResultDS.ResultRow GetDataRow(int rowHandle) => RecipeBo.Result[rowHandle];

        public ColibriRecipeGridView(List<Guid> recipeOids)
        {
            var exportResult = new ExportResult();

            foreach (var oid in recipeOids)
            {
                var result = ColibriBusinessObjectFactory.GetResultIfExists(oid);
                exportResult.AddResult(result, false);
            }

            RecipeBo = exportResult.ResultBo;
        }
    }
}
