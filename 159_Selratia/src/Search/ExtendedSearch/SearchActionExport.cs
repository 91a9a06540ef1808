/*
 * Export action: it merges every ResultDS in SearchResult into one new ResultDS through
 * FastDataSetMerger. It then passes that dataset to ImporterExporter.RecipeToXml with
 * FileMode.Create.
 */
using Selratia.Biz.Datasets;
using Selratia.Client;

namespace Selratia.Search.ExtendedSearch
{
    class SearchActionExport : MultiResultSearchAction
    {
        public SearchActionExport(MainController mainController)
            : base(mainController, "Export", "EXPORT")
        {
            base.Tooltip = lit.GetLiteral(@"EXPORT_TOOLTIP");

            SetPhysicalSampleAsNewStandard = false;
            CloneOriginalResult = false;
            UseAutoCorrectedResult = false;
        }

        public override bool Execute()
        {
            // merge all search results into one DataSet
            Selratia.ImportExportUI.ImporterExporter importerExporter = new Selratia.ImportExportUI.ImporterExporter();
            ResultDS merged = new ResultDS();
            FastDataSetMerger merger = new FastDataSetMerger(merged);
            // SearchResult must be assigned first. An empty list yields an empty merged dataset
            // being exported.
            foreach (ResultDS resultDS in SearchResult)
                merger.Merge(resultDS);

            importerExporter.RecipeToXml(merged, null, true, System.IO.FileMode.Create);
            // Returns false regardless of how the export went.
            return false;
        }
    }
}
