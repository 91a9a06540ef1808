/*
 * Action that opens the tinting view for a single search result. The main constructor sets a
 * localized tooltip and the tinting menu image, and clears the flags except
 * UsePredictedForDispensing, which it turns on.
 */
using Selratia.Biz.Datasets;
using Selratia.Client;
using Selratia.Images;

namespace Selratia.Search.ExtendedSearch
{
    class SearchActionNewOrder : SingleResultSearchAction
    {
        public SearchActionNewOrder(MainController mainController)
            : base(mainController, "New Order", "NEW_ORDER")
        {
            base.Tooltip = lit.GetLiteral(@"NEW_ORDER_TOOLTIP");
            base.Image = ImageLoader.Instance.GetTintingMenuImage();
            SetPhysicalSampleAsNewStandard = false;
            CloneOriginalResult = false;
            UseAutoCorrectedResult = false;
            SaveForDispensing = false;
            UsePredictedForDispensing = true;
        }

        /// <summary>
        /// This overload sets no tooltip, image or flags, so they keep their defaults (null or
        /// false) unless the caller assigns them.
        /// </summary>
        public SearchActionNewOrder(MainController mainController, string name, string text)
            : base(mainController, name, text)
        {
        }

        public override bool Execute()
        {
            // Hands the result over unchanged, so SearchResult must be set first.
            mainController.ToTinting(SearchResult);
            return false;
        }
    }
}
