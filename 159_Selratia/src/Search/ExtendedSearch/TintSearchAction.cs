/*
 * Hands a single search result to tinting through the main controller. The two-argument
 * constructor sets the tooltip, the tinting image and use of the auto-corrected result, and the
 * three-argument constructor leaves these unset.
 */
using Selratia.Client;
using Selratia.Images;

namespace Selratia.Search.ExtendedSearch
{
    class TintSearchAction : SingleResultSearchAction
    {
        public TintSearchAction(MainController mainController)
            : base(mainController, "TintRecipe", "PRODUCE")
        {
            this.Tooltip = lit.GetLiteral("PRODUCE_TOOLTIP");
            this.Image = ImageLoader.Instance.GetTintingMenuImage();
            this.UseAutoCorrectedResult = true;

        }

        public TintSearchAction(MainController mainController, string name, string text)
            : base(mainController, name, text)
        {
        }
        public override bool Execute()
        {
            // Passes the current SearchResult on unchanged and then reports false.
            this.mainController.ToTinting(this.SearchResult);
            return false;
        }
    }
}
