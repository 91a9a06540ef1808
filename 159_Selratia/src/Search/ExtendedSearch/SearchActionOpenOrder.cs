/*
 * Opens an existing order for the selected result. It loads the production data linked to the
 * first result row and opens tinting with it. If any step throws, it logs a warning and falls back
 * to opening tinting with the result itself, as the new-order action does.
 */
using System;

using Selratia.Biz.Datasets;
using Selratia.Client;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Images;

namespace Selratia.Search.ExtendedSearch
{
    class SearchActionOpenOrder : SingleResultSearchAction
    {
        /// <summary>
        /// Null when ServiceLocator.ObjectFactory is null; the ?. calls then skip logging.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public SearchActionOpenOrder(MainController mainController)
            : base(mainController, "Open Order", "OPEN_ORDER")
        {
            base.Tooltip = lit.GetLiteral(@"OPEN_ORDER_TOOLTIP");
            base.Image = ImageLoader.Instance.GetTintingMenuImage();
            SetPhysicalSampleAsNewStandard = false;
            CloneOriginalResult = false;
            UseAutoCorrectedResult = false;
        }

        public SearchActionOpenOrder(MainController mainController, string name, string text)
            : base(mainController, name, text)
        {
        }

        public override bool Execute()
        {
            try
            {
                TintingDO tintingDO = new TintingDO();
                TintingDS tintingDS = new TintingDS();
                // Only the first result row is used. A result with no rows throws here and goes to
                // the fallback.
                tintingDO.GetProductionDataByResult(tintingDS, SearchResult.Result[0].Result_OID);
                ((DataLayerBase)tintingDO).Dispose();

                // If no ProductionData row was found, this index throws, so the result is opened
                // through ToTinting instead.
                mainController.ToTintingWithProdData(tintingDS.ProductionData[0]);
            }
            catch (Exception ex)
            {
                Log?.Warn("SearchActionOpenOrder error when searching for existing ProductionData (->going on with opening result)", ex);
                mainController.ToTinting(SearchResult);
            }

            // Returns false on both the success and fallback paths.
            return false;
        }
    }
}
